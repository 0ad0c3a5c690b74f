/*
 * Fades one full-screen Image's alpha toward 0 or 1 at a fixed rate after an optional delay,
 * through static calls that reach the last-awakened instance. A stage start shows the number and
 * quest name on full black, fades out, then clears the title once the screen is fully clear.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The black screen over the stage, with the stage title at a stage start.
/// </summary>
public class StageFader : MonoBehaviour
{
    static StageFader fader;
    static float delayTime, fadingTime;

    public Image screen;
    public Text title;

    private float target;
    private float speed;
    private float delay;
    private bool clearTitle;

    public static float GetDelayTime { get { return delayTime; } }

    public static float GetTotalTime { get { return delayTime + fadingTime; } }

    void Awake()
    {
        fader = this;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }

        Color c = screen.color;
        c.a = Mathf.MoveTowards(c.a, target, speed * Time.deltaTime);
        screen.color = c;
        if (clearTitle && c.a <= 0f)
        {
            clearTitle = false;
            title.text = string.Empty;
        }
    }

    public static void OnStageStartFadeingOut(int stageNumber, string questName, float time, float delay)
    {
        delayTime = delay;
        fadingTime = time;
        // The times are stored even with no fader, so GetDelayTime and GetTotalTime still answer.
        if (!fader) return;

        fader.title.text = Language.get().stage + " " + stageNumber + "\n" + questName;
        Color c = fader.screen.color;
        c.a = 1f;
        fader.screen.color = c;
        fader.clearTitle = true;
        fader.fade(0f, time, delay);
    }

    public static void ScreenFadingIn(float time, float delay = 0f)
    {
        if (fader) fader.fade(1f, time, delay);
    }

    public static void ScreenFadingOut(float time, float delay = 0f)
    {
        if (fader) fader.fade(0f, time, delay);
    }

    void fade(float target, float time, float delay)
    {
        this.target = target;
        this.delay = delay;
        // The rate is alpha per second: time 0.5 gives 2, a full fade in half a second; time 0 or
        // less jumps at once.
        speed = time > 0f ? 1f / time : float.MaxValue;
    }
}
