using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using UnityEngine.UI;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif

public class GameLoader : MonoBehaviour
{
    public static GameLoader Instance { get; set; }

 [Header("Loading Outputs")]
    public Image LoadingBar;
    public TextMeshProUGUI LoadingDataOutput;

    [Header("Loading Percentages")]
    public float AdsManagerLoadingPercent;
    bool adsManagerLoaded;
    public float NotificationsManagerLoadingPercent;
    bool notificationsManagerLoaded;
    public float PopupManagerLoadingPercent;
    bool popupManagerLoaded;
    public float GameAnalizerLoadingPercent;
    bool gameAnalizerLoaded;
    public float CloudManagerLoadingPercent;
    bool cloudManagerLoaded;
    public float SkinManagerLoadingPercent;
    bool skinManagerLoaded;
    bool lastManagerLoaded;

    string currentLoadingOutput;
    float currentLoadingPercent;

    bool loadingScene;
    float auxiliarLoadingPercent;
    AsyncOperation a1;

    void Awake() {
        Instance = this;
    }

    void Start() {
        adsManagerLoaded = notificationsManagerLoaded = popupManagerLoaded = gameAnalizerLoaded = cloudManagerLoaded = skinManagerLoaded = false;
        currentLoadingPercent = 0;
        lastManagerLoaded = true;

        loadingScene = false;
        
        SessionData.LoadData();
    }

    void Update() {
        if (lastManagerLoaded) {
            lastManagerLoaded = false;

            if (currentLoadingPercent >= SkinManagerLoadingPercent) {
                //Comenzar carga de escena

                currentLoadingOutput = "Loading menu";

                a1 = SceneManager.LoadSceneAsync("main_menu");
                a1.allowSceneActivation = false;

                loadingScene = true;
                auxiliarLoadingPercent = currentLoadingPercent;

            }
            else if (currentLoadingPercent >= CloudManagerLoadingPercent) {
                LoadShit(skinManagerLoaded, SkinManager.Instance, SkinManagerLoadingPercent - CloudManagerLoadingPercent);
                skinManagerLoaded = true;
            }
            else if(currentLoadingPercent >= GameAnalizerLoadingPercent){

                if (!cloudManagerLoaded) {
                    if (Application.isEditor){
                        LoadShit(CloudOnceManager.Instance == null, CloudOnceManager.Instance, 0);
                        currentLoadingPercent = CloudManagerLoadingPercent;
                        lastManagerLoaded = true;
                    }
                    else {
                        LoadShit(cloudManagerLoaded, CloudOnceManager.Instance, CloudManagerLoadingPercent - GameAnalizerLoadingPercent);
                    }

                    cloudManagerLoaded = true;
                }
            }
            else if (currentLoadingPercent >= PopupManagerLoadingPercent) {
                LoadShit(gameAnalizerLoaded, GameAnalizer.Instance, GameAnalizerLoadingPercent - PopupManagerLoadingPercent);
                gameAnalizerLoaded = true;
            }
            else if (currentLoadingPercent >= NotificationsManagerLoadingPercent) {
                LoadShit(popupManagerLoaded, PopupSystem.PopupManager.Instance, PopupManagerLoadingPercent - NotificationsManagerLoadingPercent);
                popupManagerLoaded = true;
            }
            else if (currentLoadingPercent >= AdsManagerLoadingPercent) {
                LoadShit(notificationsManagerLoaded, NotificationsManager.Instance, NotificationsManagerLoadingPercent - AdsManagerLoadingPercent);
                notificationsManagerLoaded = true;
            }
            else {
                LoadShit(adsManagerLoaded, AdsManager.Instance, AdsManagerLoadingPercent);
                adsManagerLoaded = true;
            }
        }
        else if (loadingScene) {
            currentLoadingPercent = ((a1.progress + 0.1f) * 20) + auxiliarLoadingPercent;

            if (a1.progress >= 0.9f)
                a1.allowSceneActivation = true;
        }

        

        LoadingDataOutput.text = currentLoadingOutput;
        LoadingBar.fillAmount = Mathf.Clamp(currentLoadingPercent / 100f, 0, 1);
    }

    public static void UpdateStatus(float percent = 0, string text = "") {
        if (Instance) {
            Instance.currentLoadingPercent += percent;

            if (!text.Equals(string.Empty))
                Instance.currentLoadingOutput = text;
        }
    }

    public static void UpdateStatus(string text = "") {
        if (Instance)
            if (!text.Equals(string.Empty))
                Instance.currentLoadingOutput = text;
    }
    public static void UpdateStatus(float percent = 0) {
        if (Instance)
            Instance.currentLoadingPercent += percent;
    }

    public static void FinishLoad(float totalPercent = 0) {
        if (Instance) {
            if (totalPercent > 0)
                Instance.currentLoadingPercent = totalPercent;

            Instance.lastManagerLoaded = true;
        }
    }

    private void LoadShit(bool managerLoaded, Object obj, float percent) {
        if (!managerLoaded) {
            ILoaderData data = obj as ILoaderData;
            managerLoaded = true;

            data.LoadInitialData(percent);
        }
    }
}
