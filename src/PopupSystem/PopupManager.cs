/*
 * Shows modal dialogs built from a single panel that holds a title, a body and up to three buttons
 * (left, right and center). Awake keeps one persistent instance. LoadInitialData must run before
 * any show call: it finds the panel and its widgets in the child hierarchy, can move the panel
 * under targetCanvas, hides it and reports loading progress. The static ShowCustomPopUp overloads
 * copy DefaultPopUp, override its text or buttons, and pass the result to one of two private
 * helpers. These helpers store the click callbacks in static fields and rewire the button
 * listeners. The ShowTypePopup overloads show one button that only closes the panel.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PopupSystem
{
    public class PopupManager : ILoaderData
    {
        /// <summary>
        /// Optional canvas to host the panel; when set, the panel is moved under it and the
        /// manager's own PopupCanvas is destroyed.
        /// </summary>
        [SerializeField] GameObject targetCanvas;
        GameObject popupPanel;
        RectTransform panelRect;
        TextMeshProUGUI title;
        TextMeshProUGUI body;

        Button rightButton;
        Button leftButton;
        Button centerButton;

        /// <summary>
        /// Template for every show call: overloads copy it and replace only what their arguments
        /// supply, so unsupplied text and colors come from here.
        /// </summary>
        public PopUpConstructor DefaultPopUp;

        /// <summary>
        /// Static so the listener lambdas read the callback current at click time; each show call
        /// overwrites the value for its buttons.
        /// </summary>
        static Callback rightBtnCallback;
        static Callback leftBtnCallback;
        static Callback centerBtnCallback;

        Vector2 popUpSizeNormal;
        Vector2 popUpSizeBig;
        Vector2 popUpSizeSmall;

        public static PopupManager Instance { get; set; }

        /// <summary>
        /// Singleton guard. The first instance detaches to the scene root because DontDestroyOnLoad
        /// works only on root objects. Any later instance is removed at once, so Instance keeps
        /// pointing at the first.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                transform.SetParent(null);
                DontDestroyOnLoad(gameObject);
            }
            else DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Each Find in the chain must hit an existing child and component, or the next call fails
        /// with a null reference. The three progress reports use 0.25, 0.25 and 0.5 of
        /// totalPercent, so they add up to the whole; for example, 20 gives 5, 5 and 10.
        /// </summary>
        public override void LoadInitialData(float totalPercent)
        {
            GameLoader.UpdateStatus("Resetting pop-ups");
            transform.Find("PopupCanvas").gameObject.SetActive(true);
            popupPanel = transform.Find("PopupCanvas").Find("PopupContainer").Find("PopupPanelBG").gameObject;
            panelRect = popupPanel.transform.Find("PopupPanel").GetComponent<RectTransform>();

            GameLoader.UpdateStatus(totalPercent * 0.25f);

            title = panelRect.transform.Find("TitleText").GetComponent<TextMeshProUGUI>();
            body = panelRect.transform.Find("BodyText").GetComponent<TextMeshProUGUI>();

            rightButton = panelRect.transform.Find("RightButton").GetComponent<Button>();
            leftButton = panelRect.transform.Find("LeftButton").GetComponent<Button>();
            centerButton = panelRect.transform.Find("CenterButton").GetComponent<Button>();

            GameLoader.UpdateStatus(totalPercent * 0.25f);

            if (targetCanvas != null)
            {
                // Reparenting has to happen before PopupCanvas is destroyed below; otherwise the
                // panel would be destroyed with it.
                popupPanel.transform.SetParent(targetCanvas.transform);
            }
            // Resets the panel to its anchors after a possible reparent. Then the panel is hidden
            // until a show call activates it.
            popupPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            popupPanel.SetActive(false);

            if (targetCanvas != null)
            {
                Destroy(transform.Find("PopupCanvas").gameObject);
            }

            GameLoader.UpdateStatus(totalPercent * 0.5f);

            // Completion is reported only when a GameLoader instance exists, so the manager can
            // also load without one.
            if (GameLoader.Instance)
            {
                Debug.Log("Termino con el Popup Manager");
                GameLoader.FinishLoad(GameLoader.Instance.PopupManagerLoadingPercent);
            }
        }

        /// <summary>
        /// Looks up the same widgets as LoadInitialData but does not report progress. It expects
        /// PopupPanelBG directly under PopupCanvas, without a PopupContainer level.
        /// </summary>
        void SetReferences()
        {
            transform.Find("PopupCanvas").gameObject.SetActive(true);
            popupPanel = transform.Find("PopupCanvas").Find("PopupPanelBG").gameObject;
            panelRect = popupPanel.transform.Find("PopupPanel").GetComponent<RectTransform>();

            title = panelRect.transform.Find("TitleText").GetComponent<TextMeshProUGUI>();
            body = panelRect.transform.Find("BodyText").GetComponent<TextMeshProUGUI>();

            rightButton = panelRect.transform.Find("RightButton").GetComponent<Button>();
            leftButton = panelRect.transform.Find("LeftButton").GetComponent<Button>();
            centerButton = panelRect.transform.Find("CenterButton").GetComponent<Button>();

            if (targetCanvas != null)
            {
                popupPanel.transform.SetParent(targetCanvas.transform);
            }
            popupPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            popupPanel.SetActive(false);

            if (targetCanvas != null)
            {
                Destroy(transform.Find("PopupCanvas").gameObject);
            }
        }

        #region Custom PopUp Methods
        /// <summary>
        /// Describes one dialog's content. The copy constructor lets overloads change a copy
        /// without altering DefaultPopUp.
        /// </summary>
        [System.Serializable]
        public struct PopUpConstructor
        {
            public PopUpConstructor(PopUpConstructor source)
            {
                TitleText = source.TitleText;
                BodyText = source.BodyText;
                CenterButton = source.CenterButton;
                RightButton = source.RightButton;
                LeftButton = source.LeftButton;
            }

            public string TitleText;
            public string BodyText;

            public PopUpButton CenterButton;
            public PopUpButton RightButton;
            public PopUpButton LeftButton;

        }

        [System.Serializable]
        public struct PopUpButton
        {
            public PopUpButton(PopUpButton source)
            {
                Text = source.Text;
                ButtonColor = source.ButtonColor;
                TextColor = source.TextColor;
            }

            /// <summary>
            /// Takes its colors from DefaultPopUp's center button, so Instance must already be set
            /// when this runs.
            /// </summary>
            public PopUpButton(string text)
            {
                Text = text;
                ButtonColor = Instance.DefaultPopUp.CenterButton.ButtonColor;
                TextColor = Instance.DefaultPopUp.CenterButton.TextColor;
            }

            public string Text;
            public Color ButtonColor;
            public Color TextColor;
        }

        public delegate void Callback();

        enum ButtonStructure
        {
            OneButton,
            TwoButtons
        }

        /// <summary>
        /// Two-button form: the left and right buttons keep DefaultPopUp's labels and colors, and
        /// only the title and body change.
        /// </summary>
        public static void ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, string title, string body, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = title;

            Instance._ShowCustomPopUp(rightBtnCallback, leftBtnCallback, popup, resetButton);
        }

        public static void ShowCustomPopUp(Callback centerBtnCallback, string title, string body, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = title;

            Instance._ShowCustomPopUp(centerBtnCallback, popup, resetButton);
        }

        /// <summary>
        /// Overloads without a title argument set TitleText to an empty string instead of keeping
        /// the template's title.
        /// </summary>
        public static void ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, string body, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = string.Empty;

            Instance._ShowCustomPopUp(rightBtnCallback, leftBtnCallback, popup, resetButton);
        }

        public static void ShowCustomPopUp(Callback centerBtnCallback, string body, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = string.Empty;

            Instance._ShowCustomPopUp(centerBtnCallback, popup, resetButton);
        }

        /// <summary>
        /// Replaces both button visuals with the caller's values. The callbacks still decide what a
        /// click does.
        /// </summary>
        public static void ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, string title, string body, PopUpButton rightButton, PopUpButton leftButton, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = title;

            popup.RightButton = rightButton;
            popup.LeftButton = leftButton;

            Instance._ShowCustomPopUp(rightBtnCallback, leftBtnCallback, popup, resetButton);
        }

        public static void ShowCustomPopUp(Callback centerBtnCallback, string title, string body, PopUpButton centerButton, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = title;

            popup.CenterButton = centerButton;

            Instance._ShowCustomPopUp(centerBtnCallback, popup, resetButton);
        }

        public static void ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, string body, PopUpButton rightButton, PopUpButton leftButton, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = string.Empty;

            popup.RightButton = rightButton;
            popup.LeftButton = leftButton;

            Instance._ShowCustomPopUp(rightBtnCallback, leftBtnCallback, popup, resetButton);
        }

        public static void ShowCustomPopUp(Callback centerBtnCallback, string body, PopUpButton centerButton, bool resetButton = true)
        {
            PopUpConstructor popup = new PopUpConstructor(Instance.DefaultPopUp);

            popup.BodyText = body;
            popup.TitleText = string.Empty;

            popup.CenterButton = centerButton;

            Instance._ShowCustomPopUp(centerBtnCallback, popup, resetButton);
        }

        /// <summary>
        /// Uses the given content as is, without merging it with DefaultPopUp.
        /// </summary>
        public static void ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, PopUpConstructor popUp, bool resetButton = true)
        {
            Instance._ShowCustomPopUp(rightBtnCallback, leftBtnCallback, popUp, resetButton);
        }

        public static void ShowCustomPopUp(Callback centerBtnCallback, PopUpConstructor popUp, bool resetButton = true)
        {
            Instance._ShowCustomPopUp(centerBtnCallback, popUp, resetButton);
        }

        /// <summary>
        /// Clears earlier listeners first, so the previous dialog's actions do not fire. On a click
        /// the caller's callback runs, then the close listener if resetButton is set; with
        /// resetButton false the panel stays open until something else hides it. The callback must
        /// not be null, because the lambda invokes it directly.
        /// </summary>
        void _ShowCustomPopUp(Callback rightBtnCallback, Callback leftBtnCallback, PopUpConstructor popUp, bool resetButton)
        {
            PopupManager.rightBtnCallback = rightBtnCallback;
            PopupManager.leftBtnCallback = leftBtnCallback;

            popupPanel.SetActive(true);

            title.text = popUp.TitleText;
            body.text = popUp.BodyText;

            rightButton.gameObject.SetActive(true);

            rightButton.onClick.RemoveAllListeners();
            rightButton.onClick.AddListener(() => PopupManager.rightBtnCallback());
            // With resetButton the button also closes the dialog, after the caller's callback.
            if (resetButton) rightButton.onClick.AddListener(() => CloseMessagePopup());

            ApplyButtonVisuals(rightButton, popUp.RightButton);

            leftButton.gameObject.SetActive(true);

            leftButton.onClick.RemoveAllListeners();
            leftButton.onClick.AddListener(() => PopupManager.leftBtnCallback());
            if (resetButton) leftButton.onClick.AddListener(() => CloseMessagePopup());

            ApplyButtonVisuals(leftButton, popUp.LeftButton);

            // Only the left and right buttons remain visible in this layout.
            centerButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// One-button version of the helper above. It uses the same listener order and resetButton
        /// rule, and it hides the left and right buttons.
        /// </summary>
        void _ShowCustomPopUp(Callback centerBtnCallback, PopUpConstructor popUp, bool resetButton)
        {
            PopupManager.centerBtnCallback = centerBtnCallback;

            popupPanel.SetActive(true);

            title.text = popUp.TitleText;
            body.text = popUp.BodyText;

            centerButton.gameObject.SetActive(true);

            centerButton.onClick.RemoveAllListeners();
            centerButton.onClick.AddListener(() => PopupManager.centerBtnCallback());
            if (resetButton) centerButton.onClick.AddListener(() => CloseMessagePopup());

            ApplyButtonVisuals(centerButton, popUp.CenterButton);

            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
        }
        #endregion

        #region Type Message PopUp Methods 
        public enum MessageType { ERROR, INFO };

        /// <summary>
        /// Maps the type to a fixed title, so ERROR shows "ERROR" and INFO shows "INFO". The
        /// default branch is reached only for values outside the two members.
        /// </summary>
        public static void ShowTypePopup(MessageType type, string body)
        {
            string m_type;

            switch (type)
            {
                case MessageType.ERROR:
                    m_type = "ERROR";
                    break;
                case MessageType.INFO:
                    m_type = "INFO";
                    break;
                default:
                    m_type = "TITLE";
                    break;
            }

            Instance._ShowTypePopUp(m_type, body, Instance.DefaultPopUp.CenterButton);
        }

        /// <summary>
        /// Here the title comes from the argument, and type has no effect on what is shown.
        /// </summary>
        public static void ShowTypePopup(MessageType type, string body, string title)
        {
            Instance._ShowTypePopUp(title, body, Instance.DefaultPopUp.CenterButton);
        }

        public static void ShowTypePopup(MessageType type, string body, string title, string buttonText)
        {
            // Starts from the template's center button so its colors are kept and only the label
            // changes.
            PopUpButton button = new PopUpButton(Instance.DefaultPopUp.CenterButton);
            button.Text = buttonText;
            Instance._ShowTypePopUp(title, body, button);
        }

        public static void ShowTypePopup(MessageType type, string body, string title, PopUpButton button)
        {
            Instance._ShowTypePopUp(title, body, button);
        }

        /// <summary>
        /// These dialogs have no caller callback. ResetButton leaves the center button with one
        /// listener, which just closes the panel.
        /// </summary>
        void _ShowTypePopUp(string title, string body, PopUpButton button)
        {
            popupPanel.SetActive(true);
            this.body.text = body;
            this.title.text = title;

            centerButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(false);

            ResetButton(centerButton);
            ApplyButtonVisuals(centerButton, button);
        }

        #endregion

        #region PopUp Helpers

        /// <summary>
        /// The button needs an Image component and a child named Text with a TextMeshProUGUI, or
        /// the lookups fail.
        /// </summary>
        void ApplyButtonVisuals(Button bt, PopUpButton visual)
        {
            bt.GetComponent<Image>().color = visual.ButtonColor;
            bt.transform.Find("Text").GetComponent<TextMeshProUGUI>().color = visual.TextColor;
            bt.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = visual.Text;
        }

        /// <summary>
        /// RemoveAllListeners drops the callbacks left by an earlier custom dialog before the close
        /// action is attached.
        /// </summary>
        void ResetButton(Button b)
        {
            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(() => CloseMessagePopup());
        }

        /// <summary>
        /// Only hides the panel. The static callbacks keep their values until the next show call
        /// replaces them.
        /// </summary>
        void CloseMessagePopup()
        {
            popupPanel.SetActive(false);
        }
        #endregion
    }
}
