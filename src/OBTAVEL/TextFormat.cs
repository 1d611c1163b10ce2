namespace OBTAVEL
{
    /// <summary>
    /// Format of the localisation text tables; Obsolete (the old csv) means none is selected.
    /// </summary>
    public enum TextFormat
    {
        Obsolete,
        json,
        xml
    }
}
