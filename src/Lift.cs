/*
 * Scripted lift ride that plays on scene start and then walks the character out to the Reception
 * scene. Start unpauses the game, hides the shadow, and starts Lifting together with a one-second
 * camera shake. Lifting steps the floor indicator once a second with a click, lights the door
 * indicator, fades to black, swaps liftRoom for corridor with a new camera framing, and fades back
 * in. When the fade-in completes the lift opens; a second later the character walks PepasPath, and
 * waypoint callbacks close the door and switch its sorting line before the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Lift : MonoBehaviour
{
    public Transform StageIndicator;
    public Transform DoorIndicator;

    public Animator LiftAnimator;

    public Animator DoorAnimator;

    public GameObject corridor;
    public GameObject liftRoom;

    public Image FadeImage;

    public GameObject TestEventSystem;

    public Transform Peppa;

    public Vector3[] PepasPath;

    public SpriteRenderer Shadow;

    void Start()
    {
        PauseManager.SetPause(false);
        AudioController.SetMusicVolume(0.3f);
        
        Shadow.enabled = false;
        // Line layer 4 is used while inside the lift; it is set to 3 for the walk and back to 4 at
        // waypoint 3.
        Peppa.GetComponent<PeppasControllerCorridor>().SetLineLayer(4);
        StartCoroutine(Lifting());
        ShakeCamera();
    }

    void ShakeCamera()
    {
        // Shakes only vertically, by 0.02 units, with 10 vibrato and zero randomness, for one
        // second.
        Camera.main.DOShakePosition(1f, Vector3.up * 0.02f, 10, 0f);
    }

    IEnumerator Lifting()
    {
        // Looped, so it keeps playing until StopSound is called at the fade-out.
        AudioController.PlaySound("Lift1", StreamGroup.FX, 1f, true);
        yield return new WaitForSeconds(1f);
        AudioController.PlaySound("Pick");
        StageIndicator.localPosition = new Vector2(-4.506f, StageIndicator.localPosition.y);
        AudioController.PlaySound("Pick");
        yield return new WaitForSeconds(1f);
        AudioController.PlaySound("Pick");
        StageIndicator.localPosition = new Vector2(-3.535f, StageIndicator.localPosition.y);
        yield return new WaitForSeconds(1f);
        AudioController.PlaySound("Pick");
        StageIndicator.localPosition = new Vector2(-5.422f, 1.620f);
        yield return new WaitForSeconds(1f);
        AudioController.PlaySound("Pick");
        StageIndicator.localPosition = new Vector2(-4.467f, 1.620f);
        
        yield return new WaitForSeconds(.5f);
        
        
        AudioController.PlaySound("Pick");
        
        // Color32 channels run from 0 to 255, so this is a mid green at about 44% opacity.
        DoorIndicator.GetComponent<SpriteRenderer>().color = new Color32(0, 128, 0, 112);
        DoorIndicator.localPosition = new Vector3(-4.079f, -1.081f, -0.01f);

        yield return new WaitForSeconds(2f);

        // The 0.5 s wait below matches this fade, so the rooms swap while the screen is fully
        // black.
        FadeImage.DOFade(1f, 0.5f);
        AudioController.StopSound("Lift1");
        AudioController.PlaySound("LiftOpen");

        yield return new WaitForSeconds(.5f);

        liftRoom.SetActive(false);
        corridor.SetActive(true);
        Camera.main.transform.position = new Vector3(1.36f, 1.83f, -10);
        Camera.main.orthographicSize = 3.48f;
        FadeImage.DOFade(0f, 0.5f).OnComplete(() =>
        {
            LiftAnimator.SetBool("IsOpened", true);
            DOVirtual.DelayedCall(1, () =>
            {
                Peppa.GetComponent<PeppasControllerCorridor>().SetLineLayer(3);
                Peppa.GetComponent<Animator>().SetTrigger("Walk");
                AudioController.PlaySound("Shagi 1", StreamGroup.FX, 1f, true);
                Shadow.enabled = true;
                // The linear ease keeps the walk at a steady pace for its 4 seconds.
                Peppa.DOPath(PepasPath, 4f, PathType.Linear, PathMode.Sidescroller2D)
                    .SetEase(Ease.Linear)
                    .OnWaypointChange((index) =>
                    {
                        // Waypoint indices are reported by DOTween as each one is reached;
                        // PepasPath needs enough points for index 3 to be reported, or these steps
                        // do not run.
                        if (index == 3)
                        {
                            Shadow.enabled = false;
                            Peppa.GetComponent<PeppasControllerCorridor>().SetLineLayer(4);
                        }
                        else if (index == 2)
                        {
                            DoorAnimator.SetBool("IsOpened", false);
                            AudioController.PlaySound("clodeDoor");
                        }
                    })
                    .OnComplete(() =>
                {
                    print("тут перехід");
                    AudioController.StopSound("Shagi 1");
                    AudioController.Release(false);
                    // Both branches load Reception; a person name is set first only when the
                    // reception is inactive.
                    if (PersonManager.instance.IsReceptionActive)
                    {
                        SceneLoader.SwitchToScene(Scenes.Reception, SceneLoader.TransitionMethod.Default);
                    }
                    else
                    {
                        PersonManager.instance.SetPersonName();
                        SceneLoader.SwitchToScene(Scenes.Reception, SceneLoader.TransitionMethod.Default);
                    }
                    
                });
            });
        });
        // This wait starts right after the fade-in is queued. The fade ends at 0.5 s and the walk
        // starts at 1.5 s, so the lift closes at 4 s, which is 2.5 s into the 4 s walk.
        yield return new WaitForSeconds(4f);
        LiftAnimator.SetBool("IsOpened", false);
    }
}
