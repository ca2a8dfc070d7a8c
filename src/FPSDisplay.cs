/*
 * Shows a frame-time and FPS label in the top-left corner from a smoothed frame time. A single
 * instance survives scene loads.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    private static FPSDisplay PUTAINSTANCIA;

    private void Start()
    {
        // The first instance keeps itself across scene loads, and any later copy destroys its own
        // GameObject.
        if (PUTAINSTANCIA == null)
        {
            PUTAINSTANCIA = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Update()
    {
        // Moves 10% of the way toward the latest frame time each frame. For example, 0.016 s with
        // a 0.026 s frame becomes 0.017 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        // Integer math gives a label 2% and a font 4% of the screen height. At a height of 1000
        // that is 20 px and 40.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 50;
        style.fontStyle = FontStyle.Bold;
        style.normal.textColor = new Color(1f,1f,1f, 1f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
