/// <summary>
/// Two kinds, Crutch and Walking; declaration order fixes their integer values.
/// </summary>
public enum ObsType
{
    Crutch,
    Walking
}
