using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The black screen over the stage. At a stage start it shows the stage title on black, waits the
/// delay, then fades out; scripts fade it in and out again for scene changes.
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

    /// <summary>
    /// The delay of the opening fade: how long the title shows on black.
    /// </summary>
    public static float GetDelayTime { get { return delayTime; } }

    /// <summary>
    /// Delay plus fade: when the opening fade has ended.
    /// </summary>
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
        if (!fader) return;

        fader.title.text = Language.get().stage + " " + stageNumber + "\n" + questName;
        Color c = fader.screen.color;
        c.a = 1f;
        fader.screen.color = c;
        fader.clearTitle = true;
        fader.fade(0f, time, delay);
    }

    /// <summary>
    /// Darkens the screen to black over time seconds, after delay.
    /// </summary>
    public static void ScreenFadingIn(float time, float delay = 0f)
    {
        if (fader) fader.fade(1f, time, delay);
    }

    /// <summary>
    /// Clears the screen from black over time seconds, after delay.
    /// </summary>
    public static void ScreenFadingOut(float time, float delay = 0f)
    {
        if (fader) fader.fade(0f, time, delay);
    }

    void fade(float target, float time, float delay)
    {
        this.target = target;
        this.delay = delay;
        speed = time > 0f ? 1f / time : float.MaxValue;
    }
}
