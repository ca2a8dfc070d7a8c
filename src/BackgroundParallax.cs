/*
 * Scrolls this object's main texture sideways: Start gives the renderer a private copy of its
 * shared material, and each Update sets the x offset to time × scrollSpeedX × velocity ÷ x scale,
 * wrapped into [0, 1).
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour {

    public float scrollSpeedX;

    [HideInInspector]
    public Renderer rend;

    private Material mat;

    [HideInInspector]
    public float velocity = 14f;

	void Start () {
        rend = GetComponent<Renderer>();
        mat = new Material(rend.sharedMaterial);
        rend.material = mat;
    }
	
	void Update () {

        float offsetX = 0;

            offsetX = Mathf.Repeat(Time.time * scrollSpeedX * velocity / transform.localScale.x, 1);

        Vector2 offset = new Vector2(offsetX, 0);
        mat.SetTextureOffset("_MainTex", offset);
    }
}
