/*
 * Editor-created asset describing a two-button popup: title and body text, each with its own size
 * value, plus left and right PopupManager.PopUpButton entries. Fields are serialized privately so
 * the Inspector can set them while code only reads them through getters.
 */
using UnityEngine;
using System.Collections.Generic;
using PopupSystem;

[System.Serializable]
[CreateAssetMenu(fileName = "CTA_2Button", menuName = "CTA/2 buttons", order = 1)]
public class CTA_TwoButtons : ScriptableObject
{
    #region Variables
    [SerializeField]
    private string titleText;
    [SerializeField]
    private float titleTextSize;
    [SerializeField]
    private List<string> bodyTextList;
    [SerializeField]
    private float bodyTextSize;
    [SerializeField]
    private PopupManager.PopUpButton leftButton;
    [SerializeField]
    private PopupManager.PopUpButton rightButton;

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
    /// Hands out the serialized list itself, not a copy, so edits by callers alter the asset.
    /// </summary>
    public List<string> BodyTextList
    {
        get
        {
            return bodyTextList;
        }
    }

    public PopupManager.PopUpButton LeftButton
    {
        get
        {
            return leftButton;
        }
    }

    public PopupManager.PopUpButton RightButton
    {
        get
        {
            return rightButton;
        }
    }

    public float TitleTextSize
    {
        get
        {
            return titleTextSize;
        }
    }

    public float BodyTextSize
    {
        get
        {
            return bodyTextSize;
        }
    }


    #endregion

}
