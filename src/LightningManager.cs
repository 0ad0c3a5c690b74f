using UnityEngine;

/// <summary>
/// While enabled, lightning flashes at random intervals between minTime and maxTime seconds: the
/// flash object shows for flashTime and the thunder plays.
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
        if (flash) flash.SetActive(false);
    }

    void Update()
    {
        if (flashTimer > 0f && Utils.Countdown(ref flashTimer) && flash)
        {
            flash.SetActive(false);
        }

        if (enable && Utils.Countdown(ref timer))
        {
            Flash();
            timer = Random.Range(minTime, maxTime);
        }
    }

    void Flash()
    {
        if (flash) flash.SetActive(true);
        flashTimer = flashTime;
        thunder.Play(transform);
    }
}
