/*
 * Shows frame time and frames per second near the top of the screen with IMGUI, using a smoothed
 * frame time.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    
    private float deltaTime = 0.0f;

    void Update()
    {
        // Exponential average moving 10% toward each new frame time: an average of 0.020 and a
        // frame of 0.030 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // The label starts 200 px from the right edge, and its height matches the font size, 2% of
        // the screen height.
        Rect rect = new Rect(Screen.width - 200, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
