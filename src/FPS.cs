/*
 * Draws a smoothed frame time and frame rate label at a fixed x of 850 pixels, with a font size of
 * 4% of the screen height.
 */
using UnityEngine;
 
public class FPS : MonoBehaviour
{
    private float deltaTime = 0.0f;
 
    void Update()
    {
        // Moves the average 10% toward the newest smoothed delta each frame. At a steady 0.02 s it
        // settles on "20.0 ms (50 fps)".
        deltaTime += (Time.smoothDeltaTime - deltaTime) * 0.1f;
    }
 
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
 
        GUIStyle style = new GUIStyle();
 
        Rect rect = new Rect(850, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
