using Rewired;
using UnityEngine;

/// <summary>
/// The player's mind of a hero: its Rewired player's input moves the hero.
/// </summary>
public class MindPlayer : Mind
{
    /// <summary>
    /// Axis values within this distance of 0 count as no direction.
    /// </summary>
    public const float deadZone = 0.5f;

    public static MindPlayer player1, player2;

    public byte playerID;
    public CameraFollowScript camera;
    public HUD HUD;
    /// <summary>
    /// Attack held this long makes a hold attack.
    /// </summary>
    public float holdTime = 0.3f;
    /// <summary>
    /// A direction tapped again within this time is a double tap.
    /// </summary>
    public float doubleTapTime = 0.3f;

    public Vector2 Input { get; private set; }

    public BodyHero bodyHero { get { return body as BodyHero; } }

    public Hero hero { get { return HeroSelect.heroList[playerID == 0 ? HeroSelect.hero1 : HeroSelect.hero2]; } }

    float attackHeld;
    bool holdMade;
    AttackDirection lastDirection, lastTap, doubleTap;
    float tapTimer;

    /// <summary>
    /// Not in Awake: spawnPlayer sets playerID after it and calls Start again.
    /// </summary>
    public override void Start()
    {
        if (playerID == 0) player1 = this;
        else player2 = this;

        foreach (HUD hud in FindObjectsOfType<HUD>())
        {
            if (hud.playerID == playerID) HUD = hud;
        }
    }

    /// <summary>
    /// Nothing is read while a cinematic plays.
    /// </summary>
    public override void Update()
    {
        if (StageController.CinematicIsPlaying || !bodyHero) return;

        Player player = ReInput.players.GetPlayer(playerID == 0 ? Controls.player1 : Controls.player2);
        Input = new Vector2(player.GetAxis("Horizontal"), player.GetAxis("Vertical"));
        AttackDirection direction = getAttackDirection();
        readDoubleTap(direction);

        bodyHero.hideByInput(Input);
        // While an attack runs and no direction is held, its own moves (a dash) keep their speed.
        if (bodyHero.CanMove && (Input.x != 0 || bodyHero.attackState == AttackState.none))
            bodyHero.move(Input.x * bodyHero.speeds.walk);

        if (player.GetButtonDown("Jump"))
            bodyHero.jump();

        if (player.GetButtonDown("Attack"))
        {
            attackHeld = 0;
            holdMade = false;
            bodyHero.attack(direction, direction == AttackDirection.normal ? AttackState.aoe : AttackState.single);
        }
        else if (player.GetButton("Attack") && !holdMade)
        {
            attackHeld += Time.deltaTime;
            if (attackHeld >= holdTime)
            {
                holdMade = true;
                bodyHero.attack(direction, direction == AttackDirection.normal ? AttackState.holdAoe : AttackState.holdSingle);
            }
        }

        if (player.GetButtonDown("Special"))
            bodyHero.special(doubleTap != AttackDirection.normal ? doubleTap : direction, AttackState.special);
    }

    /// <summary>
    /// A direction pressed again within doubleTapTime gives its double while it is held.
    /// </summary>
    void readDoubleTap(AttackDirection direction)
    {
        Utils.Countdown(ref tapTimer);
        if (direction != lastDirection)
        {
            doubleTap = AttackDirection.normal;
            if (direction != AttackDirection.normal)
            {
                if (direction == lastTap && tapTimer > 0)
                    doubleTap = direction == AttackDirection.up ? AttackDirection.doubleUp :
                                direction == AttackDirection.down ? AttackDirection.doubleDown :
                                direction == AttackDirection.left ? AttackDirection.doubleLeft : AttackDirection.doubleRight;
                lastTap = direction;
                tapTimer = doubleTapTime;
            }
        }
        lastDirection = direction;
    }

    /// <summary>
    /// up, down, left or right from Input, vertical first; normal when none is held.
    /// </summary>
    public AttackDirection getAttackDirection()
    {
        if (Input.y > deadZone) return AttackDirection.up;
        if (Input.y < -deadZone) return AttackDirection.down;
        if (Input.x > deadZone) return AttackDirection.right;
        if (Input.x < -deadZone) return AttackDirection.left;
        return AttackDirection.normal;
    }

    public static void ReturnsCameras(bool instant = false)
    {
        foreach (MindPlayer player in new[] { player1, player2 })
        {
            if (!player || !player.camera) continue;
            player.camera.objectToFollow = player.body.transform;
            if (instant) player.camera.transform.position = player.body.transform.position;
        }
    }
}
