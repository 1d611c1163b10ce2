namespace OBTAVEL
{
    /// <summary>
    /// Sound groups, each with its own volume and mute.
    /// </summary>
    public enum StreamGroup
    {
        FX,
        MUSIC,
        VOICE
    }
}
