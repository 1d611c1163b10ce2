/*
 * Counts a static 60-second timer down while there is no win or crash, and mirrors
 * CarController.curDistance into fillingPanel. A coroutine fills fillinTimer and turns the arrow
 * in step with it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Timer : MonoBehaviour
{
    public static float timer;

    public Image fillingPanel, fillinTimer;

    public RectTransform arrow;

    public static float i, rate;

    private void Start()
    {
        timer = 60;
        StartCoroutine(RadialProgress());
    }

    private void Update()
    {
        if (!RoadCreator.isWin)
        {
            if (!CarController.isCrash)
            {
                timer -= Time.deltaTime;
            }

            fillingPanel.fillAmount = CarController.curDistance;
        }
    }

    IEnumerator RadialProgress()
    {
        // Rate is read once at start: 1/60. So i reaches 1 and the arrow reaches -360 degrees
        // after 60 seconds of frames without a crash.
        rate = 1.0f/timer;
        i = 0.0f;
        while (i < 1)
        {
            if (!CarController.isCrash)
            {
                i += Time.deltaTime * rate;
                fillinTimer.fillAmount = i;
                float angel = -(360 * i);
                arrow.transform.localRotation = Quaternion.Euler(0f,0f,angel);
            }
            yield return 0;
        }
    }
}
