/*
 * Lets the mouse wheel change Time.timeScale while the game runs, and shows a red label whenever
 * the scale is not 1. The object is kept across scene loads, so the chosen speed stays in effect
 * after each scene change.
 */
using UnityEngine;

public class ManagerSpeedGame : MonoBehaviour {
    private GUIStyle styleGUI = new GUIStyle();
    private float speed = 1f;
    public float speedValue;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);

        styleGUI.fontSize = 60;
        styleGUI.fontStyle = FontStyle.Bold;
        styleGUI.normal.textColor = Color.red;

        Time.timeScale = speed;
    }

    private void Update()
    {
        // Each scroll notch moves speed by speedValue; it stops at zero, as Time.timeScale takes no
        // negative value.
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
        {
            // With speedValue 0.5 and a starting speed of 1, two forward notches give 2 and three
            // back notches then give 0.5.
            speed += speedValue;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) // back
        {
            speed = Mathf.Max(0f, speed - speedValue);
        }
        else if (Input.GetMouseButtonDown(2)) // central button
        {
            // The middle button resets the speed only on a frame with no scroll input.
            speed = 1;
        }

        Time.timeScale = speed;
    }

    private void OnGUI()
    {
        if (Time.timeScale != 1)
        {
            GUI.Label(new Rect(Screen.width / 2 - 150, 10f, 200f, 100f), "Scale tyme: " + speed, styleGUI);
        }
    }
}
