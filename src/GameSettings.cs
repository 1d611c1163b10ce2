using OBTAVEL;

/// <summary>
/// The player's settings as the game reads them.
/// </summary>
public static class GameSettings
{
    /// <summary>
    /// Sounds are on while the FX group is not muted.
    /// </summary>
    public static bool IsSoundsEnabled()
    {
        return !AudioController.GetGroup(StreamGroup.FX).IsMuted();
    }
}
