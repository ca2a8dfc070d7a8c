/*
 * Cycles the attached Image through Colors at a fixed interval. The interval comes from
 * ColorSwapRate, which InvokeRepeating reads once in Start, so later edits to the field don't
 * change the timing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PyschedelicButton : MonoBehaviour
{
    private int currentColorID;
    private Image button;

    public float ColorSwapRate = 0.5f;
    public bool Allowed = true;

    public Color[] Colors = new Color[2];

	// Use this for initialization
	void Start ()
    {
        button = GetComponent<Image>();

        InvokeRepeating("ColorSwap", ColorSwapRate, ColorSwapRate);
	}

    private void ColorSwap()
    {
        if (gameObject.activeInHierarchy && Allowed)
        {
            // The index starts at 0, so the first swap shows Colors[1].
            currentColorID++;
            // Wraps around, so with two colors the shown index alternates 1, 0, 1, 0.
            if(currentColorID >= Colors.Length)
            {
                currentColorID = 0;
            }
            button.color = Colors[currentColorID];
        }
    }
}
