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
        // affordable.
        if(SceneManager.GetActiveScene().name.Equals("main_menu"))
             this.gameObject.SetActive(RouletteController.CanAffordRoulette);
    }
}
