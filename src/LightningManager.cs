/*
 * One countdown hides the flash when it runs out. While enable is set, a second countdown shows
 * the flash, plays thunder and rolls the next wait between minTime and maxTime.
 */
using UnityEngine;

/// <summary>
/// While enabled, lightning flashes at random intervals between minTime and maxTime.
/// </summary>
public class LightningManager : MonoBehaviour
{
    public float minTime = 5f;
    public float maxTime = 15f;
    public bool enable;
    public float flashTime = 0.2f;
    public GameObject flash;
    public AudioClip thunder;

    private float timer;
    private float flashTimer;

    void Start()
    {
        timer = Random.Range(minTime, maxTime);
        flash.SetActive(false);
    }

    void Update()
    {
        // This runs even while enable is off, so a flash already shown still gets hidden.
        if (Utils.Countdown(ref flashTimer)) flash.SetActive(false);

        if (enable && Utils.Countdown(ref timer))
        {
            flash.SetActive(true);
            flashTimer = flashTime;
            thunder.Play(transform);
            timer = Random.Range(minTime, maxTime);
        }
    }
}
