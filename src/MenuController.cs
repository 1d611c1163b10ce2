/*
 * On start, plays the BackMusic track through AudioController with arguments 0.5 and true, then
 * plays one sound.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour

{
    private string BackMusic = "Kid lounge 1";

    // Use this for initialization
    private void Start()
    {
        AudioController.PlayMusic(BackMusic, 0.5f, true);
        AudioController.PlaySound("hp-1");
    }
}
