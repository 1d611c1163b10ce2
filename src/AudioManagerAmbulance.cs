/*
 * Plays one-shot sound effects when other code asks for them through static flags. A caller sets a
 * flag such as isPill to true. On the next Update, the matching clip goes into the shared
 * AudioSource, plays, and the flag is cleared, so each request plays once. All clips share one
 * source, so if several flags are set in the same frame, each Play restarts the source. Only the
 * last one checked is heard, with win checked last.
 */
using UnityEngine;

public class AudioManagerAmbulance : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip gips;
    public AudioClip chip;
    public AudioClip plaster;
    public AudioClip stapler;
    public AudioClip plasterIodline;
    public AudioClip ice;
    public AudioClip thermometer;
    public AudioClip pill;
    public AudioClip win;

    /// <summary>
    /// The flags are static, so they are shared by every instance. Whichever instance's Update runs
    /// first takes the request and clears it.
    /// </summary>
    public static bool isGips;
    public static bool isChip;
    public static bool isPlaster;
    public static bool isStapler;
    public static bool isPlasterIodline;
    public static bool isIce;
    public static bool isThermometer;
    public static bool isPill;
    public static bool isWin;

    private void Update()
    {
        // Muting rather than skipping playback means flags are still cleared while sound is off. A
        // request made while muted is not replayed once sound returns.
        if (GameSettings.IsSoundsEnabled()) audioSource.mute = false;
        else audioSource.mute = true;

        if (isGips)
        {
            audioSource.clip = gips;
            audioSource.Play();
            isGips = false;
        }
        if (isChip)
        {
            audioSource.clip = chip;
            audioSource.Play();
            isChip = false;
        }
        if (isPlaster)
        {
            audioSource.clip = plaster;
            audioSource.Play();
            isPlaster = false;
        }
        if (isStapler)
        {
            audioSource.clip = stapler;
            audioSource.Play();
            isStapler = false;
        }
        if (isPlasterIodline)
        {
            audioSource.clip = plasterIodline;
            audioSource.Play();
            isPlasterIodline = false;
        }
        if (isIce)
        {
            audioSource.clip = ice;
            audioSource.Play();
            isIce = false;
        }
        if (isThermometer)
        {
            audioSource.clip = thermometer;
            audioSource.Play();
            isThermometer = false;
        }
        if (isPill)
        {
            audioSource.clip = pill;
            audioSource.Play();
            isPill = false;
        }
        if (isWin)
        {
            audioSource.clip = win;
            audioSource.Play();
            isWin = false;
        }
    }
}
