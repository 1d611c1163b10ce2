/*
 * A static disease string chooses which group of particle systems gets Play called on it each
 * frame. Start clears the string, so nothing plays until other code sets one of the five exact
 * case names. The names are case-sensitive, so "IodlinePlaster" must be capitalised exactly as
 * shown.
 */
using UnityEngine;

public class PainPoint : MonoBehaviour
{
    public ParticleSystem[] convex;
    public ParticleSystem[] cuts;
    public ParticleSystem[] abrasion;
    public ParticleSystem[] iodlinePlaster;
    public ParticleSystem[] injury;

    /// <summary>
    /// The string is static, so every PainPoint shares it, and each instance's Start resets it.
    /// </summary>
    public static string disease;

    // Use this for initialization
    private void Start()
    {
        disease = string.Empty;
    }

    // Update is called once per frame
    private void Update()
    {
        // Play is called on every frame for as long as the string matches a case.
        switch (disease)
        {
            case "convex":
                for (int i = 0; i < convex.Length; i++)
                {
                    convex[i].Play();
                }

                break;
            case "cuts":
                for (int i = 0; i < cuts.Length; i++)
                {
                    // Only the cuts entries are checked for null. The other arrays must have every
                    // element assigned.
                    if (cuts[i] != null)
                        cuts[i].Play();
                }

                break;
            case "abrasion":
                for (int i = 0; i < abrasion.Length; i++)
                {
                    abrasion[i].Play();
                }

                break;
            case "IodlinePlaster":
                for (int i = 0; i < iodlinePlaster.Length; i++)
                {
                    iodlinePlaster[i].Play();
                }

                break;
            case "injury":
                for (int i = 0; i < injury.Length; i++)
                {
                    injury[i].Play();
                }

                break;
            default:
                break;
        }
    }
}
