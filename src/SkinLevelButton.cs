/*
 * Shows one level's skin progress on its button: a lock icon for a locked level, or an
 * "unlocked/total" label with a matching fill bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinLevelButton : MonoBehaviour
{
    public TextMeshProUGUI countOutput;
    public Image countFiller;

    public GameObject lockSprite;

    public void UpdateData(bool unlockedLevel, int totalSkins, int unlockedSkins)
    {
        if(!unlockedLevel)
        {
            lockSprite.SetActive(true);

            countOutput.gameObject.SetActive(false);
            countFiller.gameObject.SetActive(false);
        }
        else
        {
            lockSprite.SetActive(false);

            countOutput.gameObject.SetActive(true);
            countFiller.gameObject.SetActive(true);

            countOutput.text = unlockedSkins + "/" + totalSkins;
            // For example, 3 unlocked skins out of 12 gives the label "3/12" and a fill of 0.25.
            countFiller.fillAmount = (float) unlockedSkins / (float) totalSkins;
        }
    }
}
