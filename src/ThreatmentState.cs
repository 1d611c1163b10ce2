/// <summary>
/// Stages in numeric order: Start (0), then InProgress, then Done.
/// </summary>
public enum ThreatmentState
{
    Start,
    InProgress,
    Done
}
