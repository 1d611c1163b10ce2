/*
 * Shows or hides an external link's view according to the flag passed to Show.
 */
namespace OBTAVEL
{
    public interface IExternalLinkView
    {
        void Show(bool param);
    }
}
