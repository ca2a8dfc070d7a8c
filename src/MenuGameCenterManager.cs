/*
 * Drives the game-services panel. It fills in the platform name, shows the connection state on the
 * connect button, and sends presses to CloudOnceManager. Start replaces the [PLATFORM] token in
 * the panel texts and picks the logo sprites. While the object is enabled, SetConnectionStatus
 * listens to CloudOnceManager.ConnectionChanged, and it also runs each time the panel opens. That
 * method sets the button's label, colour and logo, and enables or disables the achievements and
 * leaderboards buttons. ConnectToGameServices reads that label back to decide whether to
 * disconnect or connect.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/****
 * GPG - Google Play Games
 * GC - Game Center
 * 
 * Los textos de esta pantalla deben ser modificables según la plataforma actual:
 * Android: Google Play Games
 * iOS: Game Center
 * 
 * ****/
 
public class MenuGameCenterManager : MonoBehaviour
{
    [Tooltip("El panel de servicios de juegos")]
    public GameObject Panel;

    [Tooltip("Botón de conexión a Google Play Games")]
    public Button connectionButton;
    [SerializeField]
    private TextMeshProUGUI connectionButtonText;
    [SerializeField]
    private Image connectionButtonLogo;
    [SerializeField, Tooltip("Imagen del botón de conexión para indicar que se está intentando conectar a GPG.")]
    private Sprite connected_GPG;
    [SerializeField, Tooltip("Imagen del botón de conexión para indicar que se está intentando conectar a GC.")]
    private Sprite connected_GC;
    [SerializeField, Tooltip("Imagen del botón de conexión para indicar que está desconectado de GPG.")]
    private Sprite disconnected_GPG;
    [SerializeField, Tooltip("Imagen del botón de conexión para indicar que está desconectado de GC.")]
    private Sprite disconnected_GC;
    private Sprite connectedSprite, disconnectedSprite;

    // Colores del botón Connect
    [SerializeField]
    private Color connectingColor;
    [SerializeField]
    private Color connectedColor;
    [SerializeField]
    private Color disconnectedColor;

    // Los textos de Online
    [SerializeField]
    private TextMeshProUGUI panelTitle;
    [SerializeField]
    private TextMeshProUGUI panelBody;

    // Los botones de los diferentes Leaderboards
    [Header("Bottom Buttons")]
    [SerializeField]
    private Button achievementsButton;
    [SerializeField]
    public Button leaderboardsButton;

    [Header("On Popup Menu")]
    [SerializeField]
    private Image PopupButtonImage;
    [SerializeField]
    private Sprite gpgWhite, gcWhite;

    /****** Functions ******/
    // Start is called before the first frame update
    void Start()
    {
        // Textos //
        panelTitle.text = panelTitle.text.Replace("[PLATFORM]", "GOOGLE PLAY GAMES");
        // Replace only works while the text still holds the literal [PLATFORM] token, so after the
        // first replacement later calls change nothing.
        panelBody.text = panelBody.text.Replace("[PLATFORM]", "GOOGLE PLAY GAMES");

        // Imágenes //
        connectedSprite = connected_GPG;
        // SetConnectionStatus reads these two fields instead of the serialized sprites, so the
        // logo depends on the values set here.
        disconnectedSprite = disconnected_GPG;
        PopupButtonImage.sprite = gpgWhite;
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the object is enabled, and OnDisable removes it.
        // This stops the static event from updating a hidden or destroyed panel.
        CloudOnceManager.ConnectionChanged += SetConnectionStatus;
    }

    private void OnDisable()
    {
        CloudOnceManager.ConnectionChanged -= SetConnectionStatus;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The status is read again when the panel opens, so the panel does not depend on having
    /// received a ConnectionChanged event while it was disabled.
    /// </summary>
    public void OpeningGameServicesPanel()
    {
        // En lugar de solo recoger el estado de conexión se llama a actualizar para corregir evitar problemas //
        SetConnectionStatus();
    }

    public void AchievementsPressed()
    {
        // Each action is skipped with no message when no CloudOnceManager instance exists.
        if (CloudOnceManager.Instance)
        {
            CloudOnceManager.Instance.ShowAchievements();
        }
    }

    public void LeaderboardsPressed()
    {
        if (CloudOnceManager.Instance)
        {
            CloudOnceManager.Instance.ShowLeaderboards();
        }
    }

    public void ConnectToGameServices()
    {
        if (CloudOnceManager.Instance)
        {
            // The button label is used as the connection state. It must match the "CONNECTED"
            // string set in SetConnectionStatus exactly, or presses will always try to connect.
            if (connectionButtonText.text.Equals("CONNECTED"))
            {
                CloudOnceManager.Instance.DisconnectFromCloudServices();
            }
            else if(SessionData.DoWeHaveInternet)
            {
                CloudOnceManager.Instance.ConnectToCloudServices();
            }
            else
            {
                // Connecting is attempted only when SessionData reports internet access; otherwise
                // an error popup is shown and the state is not changed.
                PopupSystem.PopupManager.ShowTypePopup(PopupSystem.PopupManager.MessageType.ERROR, "OOPS!\nIT SEEMS YOU DON'T HAVE INTERNET CONNECTION.");   //No Internet connection
            }
        }
    }

    private void SetConnectionStatus()
    {
        Debug.Log("El estado de la conexion es " + CloudOnceManager.CurrentConnectionStatus.ToString());

        // Only the three listed statuses change the UI; any other value leaves the button and its
        // label as they were.
        switch (CloudOnceManager.CurrentConnectionStatus)
        {
            case ConnectionStatus.Connected:

                connectionButtonLogo.sprite = connectedSprite;

                connectionButtonText.text = "CONNECTED";
                connectionButton.GetComponent<Image>().color = connectedColor;
                connectionButton.interactable = true;

                leaderboardsButton.interactable = true;
                achievementsButton.interactable = true;

                break;

            case ConnectionStatus.Connecting:

                // While connecting, the logo already uses the connected sprite, but the label and
                // colour mark the button as pending.
                connectionButtonLogo.sprite = connectedSprite;

                connectionButtonText.text = "CONNECTING";
                connectionButton.GetComponent<Image>().color = connectingColor;
                // Every button is disabled during a connection attempt, so no second connect or
                // disconnect can be sent before the status changes again.
                connectionButton.interactable = false;

                leaderboardsButton.interactable = false;
                achievementsButton.interactable = false;

                break;
            case ConnectionStatus.Disconnected:

                connectionButtonLogo.sprite = disconnectedSprite;

                connectionButtonText.text = "DISCONNECTED";
                connectionButton.GetComponent<Image>().color = disconnectedColor;
                // When disconnected, the button stays pressable so the player can try again, but
                // achievements and leaderboards stay locked until the status is Connected.
                connectionButton.interactable = true;

                leaderboardsButton.interactable = false;
                achievementsButton.interactable = false;

                break;
        }

    }
}
