using UnityEngine;
using UnityEngine.SceneManagement;

public class NewsIndicator : MonoBehaviour {

    private void Update()
    {
        CanAffordRoulette();
    }

    private void CanAffordRoulette()
    {
        // Only in the main menu is the indicator shown or hidden by whether the roulette is
        // affordable; its image is hidden, not the object, so that Update keeps running.
        if(SceneManager.GetActiveScene().name.Equals("main_menu"))
             GetComponent<UnityEngine.UI.Image>().enabled = RouletteController.CanAffordRoulette;
    }
}
