/*
 * Swaps the scene's default trail, effect objects and background for those of the selected skin,
 * and removes the default effects when effects are turned off. Start runs SetSkinEffects first,
 * then destroys defaultFx if the session's FX setting or effectsEnabled is off. Afterwards
 * AddTrailPoint forwards to whichever trail is still present.
 */
using UnityEngine;

public class CustomEffectsController : MonoBehaviour 
{
    public bool effectsEnabled;
    public bool customEffectsEnabled;

    public GameObject defaultTrail;
    public GameObject[] defaultFx;

    public Renderer background;

    GameObject customTrail;
    GameObject[] customFx;

    public static CustomEffectsController Instance { get; set; }


    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () 
	{
		if(SkinManager.Instance && customEffectsEnabled)
        {
            SetSkinEffects();
        }

        if (!SessionData.FXActive || !effectsEnabled)
        {
            for (int i = defaultFx.Length - 1; i >= 0; i--)
            {
                Destroy(defaultFx[i]);
            }
        }

    }

    void SetSkinEffects()
    {
        Skin skin = SkinManager.GetSkin(SessionData.SelectedSkin);

        if(skin.CustomTrail)
        {
            // The custom trail takes the default trail's position, rotation and parent before the
            // default is destroyed.
            customTrail = Instantiate(skin.CustomTrail, defaultTrail.transform.position, defaultTrail.transform.rotation);
            customTrail.transform.parent = defaultTrail.transform.parent;
            Destroy(defaultTrail);
        }

        if(SessionData.FXActive)
        {
            if (skin.CustomFx.Length > 0)
            {
                customFx = new GameObject[skin.CustomFx.Length];

                for (int i = 0; i < skin.CustomFx.Length; i++)
                {
                    // Each custom effect is placed at the main camera's position plus the prefab's
                    // own position, so prefab positions act as offsets from the camera.
                    customFx[i] = Instantiate(skin.CustomFx[i], Camera.main.transform.position + skin.CustomFx[i].transform.position, skin.CustomFx[i].transform.rotation);

                    // Custom effects take the parent of the first default effect when it has one,
                    // which needs defaultFx to have at least one entry.
                    if (defaultFx[0].transform.parent)
                    {
                        customFx[i].transform.parent = defaultFx[0].transform.parent;
                    }
                }

                for (int i = defaultFx.Length - 1; i >= 0; i--)
                {
                    Destroy(defaultFx[i]);
                }
            }
        }
        else if (skin.SkinID.Equals("sk015"))
        {
            customFx = new GameObject[1];

            for (int i = 0; i < skin.CustomFx.Length; i++)
            {
                if (skin.CustomFx[i].name.Equals("ToonGloveMan"))
                {
                    customFx[0] = Instantiate(skin.CustomFx[i], Camera.main.transform.position + skin.CustomFx[i].transform.position, skin.CustomFx[i].transform.rotation);

                    if (defaultFx[0].transform.parent)
                    {
                        customFx[0].transform.parent = defaultFx[0].transform.parent;
                    }
                }
            }

            for (int i = defaultFx.Length - 1; i >= 0; i--)
            {
                Destroy(defaultFx[i]);
            }
        }

        if(skin.CustomBackground)
        {
            background.material = skin.CustomBackground;
        }

    }

    public void AddTrailPoint()
    {
        // Unity's implicit bool check skips a trail that was destroyed or never created, so only
        // the live trail or trails get the point.
        if (defaultTrail && defaultTrail.GetComponent<CustomLineRenderer>())
            defaultTrail.GetComponent<CustomLineRenderer>().AddPoint();

        if (customTrail && customTrail.GetComponent<CustomLineRenderer>())
            customTrail.GetComponent<CustomLineRenderer>().AddPoint();
    }
}
