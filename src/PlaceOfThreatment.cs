/// <summary>
/// Two places, AmbulanceCar (0) or Hispital (1), numbered in declaration order.
/// </summary>
public enum PlaceOfThreatment
{
    AmbulanceCar,
    Hispital
}
