/*
 * Marks a respawn point for up to two players and shows which of them are using it. Start snaps
 * the object onto the ground below, starts a silent looping sound and, for the start checkpoint,
 * assigns it to both revivers. A Player-tagged collider entering the trigger makes it that
 * player's checkpoint. Enable and Disable set a per-player flag, and UpdateVisuals turns the flags
 * into eyes, particles and loop volume.
 */
using UnityEngine;

public class Checkpoint : StereoBehaviour
{

    [SerializeField] private bool isStartCheckpoint;

    [SerializeField] private AudioClip enableSound, disableSound, loopingSound;

    [SerializeField] private GameObject eyes1, eyes2;

    private Audio.Speaker loopSpeaker;

    private ParticleSystem.EmissionModule emission;

    private bool p1, p2;

    private void Awake()
    {
        emission = GetComponentInChildren<ParticleSystem>().emission;
    }

    private void Start ()
    {
        loopSpeaker = Audio.PlayLoop(loopingSound, transform, 0);

        // With one player, player 2's eyes are hidden through their parent, which also keeps p2
        // from counting in UpdateVisuals.
        if (HeroSelect.players < 2)
            eyes2.transform.parent.gameObject.SetActive(false);

        setYZ();
        UpdateVisuals();

        if (isStartCheckpoint)
            ReviveController.Reviver1.Checkpoint = ReviveController.Reviver2.Checkpoint = this;
        // Cleared after the assignment, so Enable skips its sound only up to this point; later
        // Enable calls always play it.
        isStartCheckpoint = false;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // If a player enters it becomes that player's checkpoint
        if (collision.CompareTag("Player"))
        {
            MindPlayer player = collision.gameObject.GetComponentInChildren<MindPlayer>(true);
            if (player)
            {
                // playerID 0 means player 1; any other ID goes to the second reviver.
                if (player.playerID == 0)
                    ReviveController.Reviver1.Checkpoint = this;
                else
                    ReviveController.Reviver2.Checkpoint = this;
            }
        }
    }

    public void Enable(bool isPlayer1)
    {
        if(!isStartCheckpoint)
            PlaySound(enableSound);

        if (isPlayer1)
            p1 = true;
        else
            p2 = true;
        UpdateVisuals();
    }

    public void Disable(bool isPlayer1)
    {
        PlaySound(disableSound);

        if (isPlayer1)
            p1 = false;
        else
            p2 = false;
        UpdateVisuals();
    }

    void UpdateVisuals()
    {
        eyes1.SetActive(p1);
        eyes2.SetActive(p2);

        // Player 2 counts only while its eyes are active in the hierarchy: in a one-player game
        // with p1 false and p2 true, anybody stays false, so there are no particles and the volume
        // is 0.
        bool anybody = p1 || (p2 && eyes2.activeInHierarchy);
        emission.enabled = anybody;
        loopSpeaker.volume = anybody ? 0.5f : 0;
    }

    void PlaySound(AudioClip sound)
    {
        sound.Play(transform);
    }

    void setYZ()
    {
        // Casts 5 units down from half a unit above the checkpoint, so Ground or Platform up to
        // 4.5 units below is found; with no hit the position is left unchanged.
        RaycastHit2D ray = Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.down, 5, Layers.GetMask(Layers.Ground, Layers.Platform));
        if (ray)
        {
            Vector3 pos = transform.position;
            pos.z = ray.collider.transform.position.z;
            pos.y = ray.point.y;
            transform.position = pos;
        }
    }
}
