/// <summary>
/// Name of the chosen accident, read by the instruments that differ between accidents.
/// </summary>
public static class AccidentChooise
{
    public static string accidentName;
}
