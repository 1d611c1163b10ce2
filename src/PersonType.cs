/// <summary>
/// Six kinds, Dog through Cat; Puma and Puma2 are separate values.
/// </summary>
public enum PersonType
{
    Dog,
    Puma,
    Puma2,
    Pig,
    Racoon,
    Cat
}
