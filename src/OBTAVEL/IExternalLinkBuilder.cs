/*
 * Two calls, one that creates an external link and one that destroys it.
 */
namespace OBTAVEL
{
    public interface IExternalLinkBuilder
    {
        void CreateLink();

        void DestroyLink();
    }
}
