/// <summary>
/// Fractures is 0: Fractures, Scaner and Gips leave their type unassigned.
/// </summary>
public enum DiseaseType
{
    Fractures,
    Splinters,
    Cuts,
    Abrasion,
    Temperature
}
