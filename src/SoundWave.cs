/*
 * Animates the height of a bar in time with BeatController. In each cycle the y scale runs from
 * MinYScale to a random target along ScaleBehaviour. A cycle lasts a whole, half or quarter of the
 * beat-based delay, after which a new target and delay are drawn. BeatController events supply the
 * beat length and end the countdown. Until then the MeshRenderer stays hidden and nothing
 * animates.
 */
using UnityEngine;

public class SoundWave : MonoBehaviour
{
    [Header("Behaviour")]
    public AnimationCurve ScaleBehaviour;
    public float MaxYScale = 1;
    public float MinYScale;

    [Header("Delay between rescalations")]
    float MinDelay = 0.107f, MediumDelay = 0.214f,  MaxDelay = 0.428f;

    float targetYScale, currentDelay, effectTimer;
    bool countdownFinished;

    public float GeneralDelayMultiplier = 2;

    void OnEnable() {
        // A new delegate wrapping the same method compares equal, so the matching removal in
        // OnDisable detaches it.
        BeatController.SetBeatData += new BeatController.SetBeats(SetBeatConverted);
        BeatController.OnCountdownFinisher += CountDownFinished;
    }

    void OnDisable() {
        BeatController.SetBeatData -= new BeatController.SetBeats(SetBeatConverted);
        BeatController.OnCountdownFinisher -= CountDownFinished;
    }

    void Start() {
        GenerateRandomScale();
        GenerateRandomDelay();

        countdownFinished = false;

        // The bar starts flat until its first cycle.
        transform.localScale = new Vector3(transform.localScale.x, 0, 1);

        effectTimer = 0;
    }

    void SetBeatConverted(float secondsPerBeat) {
        MaxDelay = secondsPerBeat * GeneralDelayMultiplier;
        // Example: with secondsPerBeat 0.5 and multiplier 2, this gives MaxDelay 1, MediumDelay
        // 0.5 and MinDelay 0.25 seconds. Only later draws pick these up.
        MediumDelay = secondsPerBeat / 2 * GeneralDelayMultiplier;
        MinDelay = secondsPerBeat / 4 * GeneralDelayMultiplier;
    }

    public void CountDownFinished() {
        countdownFinished = true;
    }

    void Update() {

        if (countdownFinished) {
            if (!GetComponent<MeshRenderer>().enabled)
                GetComponent<MeshRenderer>().enabled = true;

            UpdateScale();

        } else if (GetComponent<MeshRenderer>().enabled) {
            GetComponent<MeshRenderer>().enabled = false;
        }
        
    }

    void GenerateRandomScale() {

        targetYScale = Random.Range(MinYScale, MaxYScale);
    }

    void GenerateRandomDelay() {

        // The int overload excludes the upper bound, so the result is 0, 1 or 2.
        int result = Random.Range(0, 3);

        switch (result) {
            case 0:
                currentDelay = MinDelay;

                break;
            case 1:
                currentDelay = MediumDelay;
              
                break;
            case 2:
                currentDelay = MaxDelay;
                
                break;
            default:
                currentDelay = MediumDelay;

                break;
        }
    }

    void UpdateScale() {
        effectTimer += Time.deltaTime;

        float expandPercent = effectTimer / currentDelay;

        // Each cycle restarts from MinYScale, so the curve's value at 0 decides how far the bar
        // drops after settling.
        float newScalation = Mathf.Lerp(MinYScale, targetYScale, ScaleBehaviour.Evaluate(expandPercent));

        transform.localScale = new Vector3(transform.localScale.x, newScalation, 1);

        // At the end of a cycle the bar settles on the target picked last time, then a new target
        // and delay are picked.
        if(expandPercent >= 0.95f) {
            transform.localScale = new Vector3(transform.localScale.x, targetYScale, transform.localScale.z);
            effectTimer = 0;

            GenerateRandomScale();
            GenerateRandomDelay();
        }
    }
}
