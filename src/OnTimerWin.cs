using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its time down on the "Timer" text and raises ShouldMoveOn when it reaches zero.
/// </summary>
public class OnTimerWin : MonoBehaviour
{
    public float time = 60f;

    private Text timerText;

    void Start()
    {
        timerText = GameObject.FindGameObjectWithTag("Timer").GetComponent<Text>();
    }

    void Update()
    {
        bool done = Utils.Countdown(ref time);

        // Whole seconds rounded up, as minutes and seconds: 61.2 s shows as 1:02.
        int seconds = Mathf.CeilToInt(time);
        timerText.text = seconds / 60 + ":" + (seconds % 60).ToString("00");

        if (done)
        {
            StageController.ShouldMoveOn = true;
            enabled = false;
        }
    }
}
