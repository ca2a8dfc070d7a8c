/*
 * Runs a beat clock from frame time and raises static events: SetBeatData when the tempo is set,
 * OnBeat on each beat, and OnCountdownFinisher once the countdown beats are used up.
 * SetBeatAndCountdownSettings arms the countdown, and Update advances the clock every frame.
 */
using UnityEngine;

public class BeatController : MonoBehaviour
{
    public static BeatController Instance { get; set; }

    public delegate void OnBeatEvent();
    public static event OnBeatEvent OnBeat;
    public delegate void SetBeats(float secondsPerBeat);
    public static event SetBeats SetBeatData;
    public static event OnBeatEvent OnCountdownFinisher;

    private float timer;
    [SerializeField] float startDelay = 0;
    private float bpm = 120f;
    private float beatTime
    {
        // Seconds per beat, 60 / bpm: 120 bpm gives 0.5 s.
        get { return (1f / (bpm / 60f)); }
    }
    [SerializeField] private int countdown = 3;

    public static bool _CountdownActive = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void SetBeatAndCountdownSettings(float currentBPM = 0)
    {
        // Passing 0 keeps the current bpm, which starts at 120.
        if(currentBPM != 0)    
           bpm = currentBPM;

        _CountdownActive = true;
        // Starting the timer at a full beat makes the next Update fire a beat at once, unless
        // startDelay is still unmet.
        timer = beatTime;

        if (SetBeatData != null)
            SetBeatData(beatTime);
    }

    void Update()
    {
        UpdateBeat();
    }

    void UpdateBeat()
    {
        timer += Time.deltaTime;
        // At most one beat fires per frame, and subtracting beatTime keeps the leftover time, so a
        // long frame catches up over later frames.
        if (timer >= beatTime && timer >= startDelay)
        {
            if (OnBeat != null)
                OnBeat();
            if (_CountdownActive)
            {
                // With countdown 3, the first three armed beats lower it to 0 and the fourth
                // raises OnCountdownFinisher; with no subscriber, the countdown stays active.
                if (OnCountdownFinisher != null && countdown == 0)
                {
                    OnCountdownFinisher();
                    _CountdownActive = false;
                }
                if (countdown > 0)
                    countdown--;
            }
            timer -= beatTime;
        }
    }
}
