using System.Collections.Generic;

/// <summary>
/// Values shared between scenes for the rest of the session; an unset value reads as default(T).
/// </summary>
public static class BufferManager
{
    public enum Vars
    {
        CariedPatientsCount
    }

    private static Dictionary<Vars, object> _vars = new Dictionary<Vars, object>();

    public static T GetVar<T>(Vars var)
    {
        object value;
        if (_vars.TryGetValue(var, out value))
        {
            return (T) value;
        }
        return default(T);
    }

    public static void SetVar<T>(Vars var, T value)
    {
        _vars[var] = value;
    }
}
