namespace OBTAVEL
{
    /// <summary>
    /// The game's scenes; each name is a scene name.
    /// </summary>
    public enum Scenes
    {
        None,
        MainMenu,
        Cabinet,
        Corridor,
        Lift,
        Reception,
        Ambulance,
        Accident,
        RateMeScene,
        HomeADSBox
    }
}
