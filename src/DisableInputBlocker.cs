/*
 * Destroys its GameObject once destructionTimer runs out, counting down only while a
 * FadeController exists, no fade is running and the scene with build index 1 is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableInputBlocker : MonoBehaviour {


    [SerializeField]
    private float destructionTimer;

	
	// Update is called once per frame
	void Update () {
        destructionTimer -= (FadeController.Instance != null && !FadeController.fading && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1) ? Time.deltaTime : 0;

        if (destructionTimer <= 0)
        {
            Destroy(gameObject);
        }
	}
}
