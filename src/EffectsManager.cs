/*
 * Spawns the visual effects for a crash, a new high score, connector entry and exit, and level
 * completion, and eases the camera zoom when GameManager calls ChangeCameraZoom each frame. Start
 * finds the ScreenShaker2D, applies the selected skin's trail, background, destroy prefab and
 * gameplay FX, and then records the camera size as the normal zoom. When the skin has its own
 * trail, that trail replaces the default one, and the point methods act on whichever trails exist.
 * Connector entry sets levelUpEffects.zoomingIn and exit clears it, which steers the zoom.
 */
using System.Collections;
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
    public static EffectsManager Instance;

    private bool customEffectsEnabled;

    private ScreenShaker2D screenShaker;

    //Assets
    [SerializeField] private GameObject trail;
    [SerializeField] private GameObject highScoreEffect;
    [SerializeField] private GameOverEffect gameOverEffects;
    [SerializeField] private LevelUpEffects levelUpEffects;
    [SerializeField] private LevelCompleteEffect levelCompleteEffect;
    private GameObject customTrail;
    [SerializeField] private MeshRenderer customBackground;
    [SerializeField] private GameObject[] defaultFx;
    /// <summary>
    /// Instances created from the skin's FX prefabs.
    /// </summary>
    private GameObject[] customFx;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        FindReferences();
        SetSkinCustomEffects();
        // Read after the skin setup, so the normal zoom is whatever size the main camera has at
        // Start.
        levelUpEffects.normalCamSize = Camera.main.orthographicSize;
    }

    private void FindReferences()
    {
        FindScreenShaker2D();
    }

    private void FindScreenShaker2D()
    {
        screenShaker = FindObjectOfType<ScreenShaker2D>();

        // Only logs; execution continues with a null shaker.
        if (screenShaker == null)
        {
            Debug.LogError("ERROR: ScreenShaker not found in scene.");
        }
    }

    private void SetSkinCustomEffects()
    {

        Skin _Skin = SkinManager.GetSkin(SessionData.SelectedSkin); 

        //Custom Trail instantiation
        if (_Skin.CustomTrail)
        {
            // The custom trail takes the default trail's pose and parent; the default object is
            // deactivated but still referenced by AddTrailPoint and ClearTrailPoints.
            customTrail = Instantiate(_Skin.CustomTrail, trail.transform.position, trail.transform.rotation);
            customTrail.transform.SetParent(trail.transform.parent);
            trail.SetActive(false);
            customTrail.SetActive(true);
        }

        //Custom Background activation
        if (_Skin.CustomBackground)
        {
            // Assigning sharedMaterial affects every renderer that shares this material.
            customBackground.sharedMaterial = _Skin.CustomBackground;
        }

        //Overwrite DestroyEffect if the skin have a custom one
        if (_Skin.CustomDestroyPrefab)
        {
            gameOverEffects.particlesPrefab = _Skin.CustomDestroyPrefab;
        }

        //Gameplay Effects (FX)
        if (SessionData.FXActive)
        {
            if (_Skin.CustomFx.Length > 0)
            {
                customFx = new GameObject[_Skin.CustomFx.Length];
                for (int i = 0; i < _Skin.CustomFx.Length; i++)
                {
                    // Each prefab spawns at the camera position offset by the prefab's own
                    // position, with its rotation, and is parented like defaultFx[0] if that has a
                    // parent, so defaultFx needs at least one element.
                    customFx[i] = Instantiate(_Skin.CustomFx[i], Camera.main.transform.position + _Skin.CustomFx[i].transform.position,
                    _Skin.CustomFx[i].transform.rotation);
                    if (defaultFx[0].transform.parent)
                        customFx[i].transform.parent = defaultFx[0].transform.parent;
                }
            }

            CreateHorizontalBars();
        }
        else if (_Skin.SkinID.Equals("sk015"))
        {
            customFx = new GameObject[1];
            for (int i = 0; i < _Skin.CustomFx.Length; i++)
            {
                if (_Skin.CustomFx[i].name.Equals("ToonGloveMan"))
                {
                    customFx[0] = Instantiate(_Skin.CustomFx[i], Camera.main.transform.position + _Skin.CustomFx[i].transform.position,
                    _Skin.CustomFx[i].transform.rotation);
                    if (defaultFx[0].transform.parent)
                        customFx[0].transform.parent = defaultFx[0].transform.parent;
                }
            }
        }

        if (_Skin.CustomMusic)
        {
        }
    }

    public void CrashEffects(Vector3 pos)
    {
        AudioManager.GameOverFX();
        // particlesPrefab may have been replaced by the skin's destroy prefab in
        // SetSkinCustomEffects.
        Instantiate(gameOverEffects.particlesPrefab, pos, Quaternion.identity);
        screenShaker.StartScreenShake(0.45f, 0.8f, 0.3f, ShakeForce.EaseOut);
        ColorChanger.Instance.ChangeColorsGameOver();
    }

    public void HighScoreEffects(GameObject player)
    {
        // Rotated 95° about Y; it follows the player only if the player is active, otherwise it
        // stays where it spawned.
        GameObject effect = Instantiate(highScoreEffect, player.transform.position, Quaternion.Euler(0, 95, 0));
        if (player.activeInHierarchy)
            effect.transform.SetParent(player.transform);
    }

    public void EnterConnectorEffects(Vector3 pos)
    {
        screenShaker.StartScreenShake(0.2f, 2, 0.15f, ShakeForce.EaseIn);
        levelUpEffects.zoomingIn = true;
        GameObject particles = Instantiate(levelUpEffects.startConnectorParticles, pos, Quaternion.identity);
        // The player is looked up by tag on every call.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player.activeInHierarchy)
            particles.transform.SetParent(player.transform);
    }

    public void ExitConnectorEffects(GameObject player)
    {
        // Clearing the flag makes ChangeCameraZoom ease back toward normalCamSize.
        levelUpEffects.zoomingIn = false;
        GameObject particles = Instantiate(levelUpEffects.endConnectorParticles, player.transform.position, Quaternion.identity);
        if (player.activeInHierarchy)
            particles.transform.SetParent(player.transform);
        
    }

    public void FinalModuleEffects(GameObject player)
    {
        GameObject charge = Instantiate(levelCompleteEffect.prefabCharge, player.transform.position, Quaternion.identity);
        charge.transform.SetParent(player.transform);
        screenShaker.StartScreenShake(0.4f, 1.7f, 0.15f, ShakeForce.EaseIn);
        // The coroutine waits 1.7 s, the same value given as the second shake argument above.
        StartCoroutine(Explosion(player));
    }

    IEnumerator Explosion(GameObject player)
    {
        yield return new WaitForSeconds(1.7f);
        AudioManager.Instance.PlaySourceOneShot(AudioManager.Instance.sfx.source, AudioManager.Instance.sfx.nextLevelExitClip);
        GameObject explosion = Instantiate(levelCompleteEffect.prefabExplosion, player.transform.position, Quaternion.identity);
        
        if (player.activeInHierarchy)
        {
            explosion.transform.SetParent(player.transform);
            // The trail is cleared only when the player is active at that moment.
            ClearTrailPoints();
        }
        screenShaker.StartScreenShake(0.7f, 0.65f, 0.12f, ShakeForce.EaseOut);
        player.SetActive(false);
        // These particles take the explosion's position but are not parented.
        Instantiate(levelUpEffects.endConnectorParticles, explosion.transform.position, Quaternion.identity);
    }

    public void ChangeCameraZoom(Camera cam)
    {
        if (levelUpEffects.zoomingIn)
        {
            // SmoothDamp keeps its velocity in levelUpEffects.currentZoom, shared by both
            // directions; the check below snaps to the target once it is reached or passed, which
            // assumes zoomedCamSize is smaller than normalCamSize.
            cam.orthographicSize = Mathf.SmoothDamp(cam.orthographicSize, levelUpEffects.zoomedCamSize,
                ref levelUpEffects.currentZoom, levelUpEffects.zoomInTime);

            if (cam.orthographicSize <= levelUpEffects.zoomedCamSize)
                cam.orthographicSize = levelUpEffects.zoomedCamSize;
        }
        else
        {
            cam.orthographicSize = Mathf.SmoothDamp(cam.orthographicSize, levelUpEffects.normalCamSize,
                ref levelUpEffects.currentZoom, levelUpEffects.zoomOutTime);

            if (cam.orthographicSize >= levelUpEffects.normalCamSize)
                cam.orthographicSize = levelUpEffects.normalCamSize;
        }
    }

    public void AddTrailPoint()
    {
        // Adds a point on each trail that exists and has a CustomLineRenderer.
        if (trail && trail.GetComponent<CustomLineRenderer>())
            trail.GetComponent<CustomLineRenderer>().AddPoint();
        if (customTrail && customTrail.GetComponent<CustomLineRenderer>())
            customTrail.GetComponent<CustomLineRenderer>().AddPoint();
    }

    public void ClearTrailPoints()
    {
        if (trail)
        {
            // Clearing hides the LineRenderer and empties the stored positions, so each trail
            // needs both components.
            trail.GetComponent<LineRenderer>().enabled = false;
            trail.GetComponent<CustomLineRenderer>().positions.Clear();
        }
        if (customTrail)
        {
            customTrail.GetComponent<LineRenderer>().enabled = false;
            customTrail.GetComponent<CustomLineRenderer>().positions.Clear();
        }
    }

    private void CreateHorizontalBars()
    {
        // Clones defaultFx[0] with its prefab pose, parents it to the camera, then moves it to the
        // player's x at world y = 0, z = 0.
        GameObject fx = Instantiate(defaultFx[0], defaultFx[0].transform.position, defaultFx[0].transform.rotation);
        fx.transform.parent = Camera.main.transform;
        fx.transform.position = new Vector3(GameObject.FindGameObjectWithTag("Player").transform.position.x, 0 , 0);
        fx.GetComponent<ParticleSystem>().Play();
    }
}
