/*
 * Editor-created asset describing a one-button popup: a title, body paragraphs and one
 * PopupManager.PopUpButton for the center, all set in the Inspector and exposed through read-only
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using PopupSystem;

[System.Serializable]
[CreateAssetMenu(fileName = "CTA_1Button", menuName = "CTA/1 button", order = 1)]
public class CTA_OneButton : ScriptableObject {

    #region Variables
    [SerializeField]
    private string titleText;
    [SerializeField]
    private List<string> bodyTextList;
    [SerializeField]
    private PopupManager.PopUpButton centerButton;

    #endregion
    #region Encapsulation
    public string TitleText
    {
        get
        {
            return titleText;
        }
    }

    /// <summary>
    /// Returns the serialized list itself, not a copy, so callers that edit it change the asset's
    /// data.
    /// </summary>
    public List<string> BodyTextList
    {
        get
        {
            return bodyTextList;
        }
    }

    public PopupManager.PopUpButton CenterButton
    {
        get
        {
            return centerButton;
        }
    }
    #endregion
}
