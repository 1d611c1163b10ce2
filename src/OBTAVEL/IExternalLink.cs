namespace OBTAVEL
{
    /// <summary>
    /// Something on screen that leads out of the game (a dialogue, a menu with links); ads hide
    /// while any is registered with ExternalLinksManager.
    /// </summary>
    public interface IExternalLink
    {
        bool IsStatic { get; }
    }
}
