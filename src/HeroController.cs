/*
 * Each frame it reads Attack and Special presses from the Rewired player, takes a direction from
 * the stick, advances the combo step and calls one of eight abstract moves. While the combo timer
 * runs, other IHittables touching hitBox go to hitBoxTriggered; enemyHitList is emptied on each
 * press.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// The older hero controller: quick repeats step the combo from 1 to 3.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public abstract class HeroController : MonoBehaviour, IHittable
{
    [Header("===== Hero =====")]
    public int playerID;
    public Collider2D hitBox;
    public Pool HP = new Pool();
    public float knockupPower = 10f;
    public float knockbackPower = 10f;
    public float knockdownPower = 10f;
    public float Res;
    public float Res_Max = 100f;
    /// <summary>
    /// A press within this time of the previous one is the next combo step.
    /// </summary>
    public float comboTime = 0.5f;

    protected int comboState = 1;
    protected Direction comboDirection;
    protected List<IHittable> enemyHitList = new List<IHittable>();

    float comboTimer;

    protected void Update()
    {
        // Counted down every frame, so a press made more than comboTime after the last one
        // restarts at step 1.
        Utils.Countdown(ref comboTimer);

        Player player = ReInput.players.GetPlayer(playerID);
        bool attack = player.GetButtonDown("Attack");
        if (!attack && !player.GetButtonDown("Special")) return;

        float vertical = player.GetAxis("Vertical");
        // Vertical wins over horizontal: a stick at (0.8, 0.6) gives up.
        comboDirection = vertical > 0.5f ? Direction.up :
                         vertical < -0.5f ? Direction.down :
                         Mathf.Abs(player.GetAxis("Horizontal")) > 0.5f ? Direction.forward : Direction.normal;
        // Steps run 1, 2, 3, and a fourth quick press starts again at 1.
        comboState = comboTimer > 0 && comboState < 3 ? comboState + 1 : 1;
        comboTimer = comboTime;
        enemyHitList.Clear();

        switch (comboDirection)
        {
            case Direction.up:
                if (attack) attackUp(); else specialUp();
                break;
            case Direction.down:
                if (attack) attackDown(); else specialDown();
                break;
            case Direction.forward:
                if (attack) attackForward(); else specialForward();
                break;
            default:
                if (attack) attackBasic(); else specialBasic();
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerStay2D(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        IHittable hittable = other.GetComponent<IHittable>();
        // Hits count only during the comboTime window after a press, never against this hero, and
        // only when the collider touches hitBox rather than another collider of this object.
        if (comboTimer > 0 && hittable != null && hittable != (IHittable)this && hitBox.IsTouching(other))
            hitBoxTriggered(hittable, other.transform.position);
    }

    public void getHit(float dmg, Vector2 force, Vector2 point)
    {
        HP -= dmg;
        // The force is an impulse, so it changes velocity at once, scaled by the body's mass.
        GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
    }

    public abstract void attackBasic();
    public abstract void attackUp();
    public abstract void attackDown();
    public abstract void attackForward();
    public abstract void specialBasic();
    public abstract void specialUp();
    public abstract void specialDown();
    public abstract void specialForward();
    public abstract void hitBoxTriggered(IHittable hittable, Vector2 point);
}
