/*
 * Fills a UI image over a random time between MinFillTime and MaxFillTime, then empties it and
 * draws a new time, looping as a pretend progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeLoadingBar : MonoBehaviour
{
    public Image LoadingBar;
    public float MinFillTime;
    public float MaxFillTime;
    float currentFillTime;
    float timer;

    void Start(){
        currentFillTime = Random.Range(MinFillTime, MaxFillTime);
        timer = 0;
    }

    void Update() {
        timer += Time.deltaTime;
        LoadingBar.fillAmount = timer / currentFillTime;

        if(timer >= currentFillTime) {
            currentFillTime = Random.Range(MinFillTime, MaxFillTime);
            timer = 0;
        }
    }
}
