/*
 * Hero controller whose melee hits take knockback and damage from the combo direction and step.
 * Its resource gains 10 per hit up to Res_Max and decays 5 per second. The attack and special
 * overrides only log.
 */
using UnityEngine;

public class WerewolfController : HeroController {
    [Header("===== Werewolf =====")]
    public GameObject wolfHeadPrefab;

    public Vector2 wolfHeadForce;

    /// <summary>
    /// Damage per combo step, indexed by comboState - 1 in getDMG.
    /// </summary>
    public int[] dmgNormal;
    public int[] dmgUp;
    public int[] dmgDown;
    public int[] dmgForward;

    public float wolfHeadDMG = 50;

    protected void Update() {
        base.Update();
        // Res decays 5 units per second and never drops below zero.
        Res = Mathf.Max(0, Res - 5 * Time.deltaTime);
    }

    /******************************************************************************* Actions */
    public override void attackBasic() {
        Debug.Log(playerID + "Attack");
    }
    public override void attackUp() {
        Debug.Log(playerID + "AttackUp");
    }
    public override void attackDown() {
        Debug.Log(playerID + "AttackDown");
    }
    public override void attackForward() {
        Debug.Log(playerID + "Attack forward");
    }

    public override void specialBasic() {
    }

    public override void specialUp() {
        Debug.Log(playerID + "SpecialUp");
    }
    public override void specialDown() {
        Debug.Log(playerID + "SpecialDown");
    }

    public override void specialForward() {
        Debug.Log(playerID + "SpecialForward");
    }

    public override void hitBoxTriggered(IHittable hittable, Vector2 point) {
        // A hittable is hit only once while it stays in enemyHitList.
        if (enemyHitList.Contains(hittable)) {
            return;
        }
        enemyHitList.Add(hittable);

        Vector2 resultForce = Vector2.zero;
        // Each direction scales its base power by the combo step, and a step outside 1 to 3 keeps
        // full power. Normal hits use negative factors, so for a hero facing right the force
        // points left.
        if (comboDirection == Direction.normal) {
            float force = knockupPower;
            switch (comboState) {
            case 1:
                force *= -0.2f;
                break;
            case 2:
                force *= -0.3f;
                break;
            case 3:
                force *= -0.4f;
                break;

            }
            resultForce = Vector2.right * force * transform.localScale.x;
        } else if (comboDirection == Direction.up) {
            float force = knockupPower;
            switch (comboState) {
            case 1:
                force *= 0.35f;
                break;
            case 2:
                force *= 0.4f;
                break;
            case 3:
                force *= 0.2f;
                break;
            }
            // Mostly upward, with a fifth of the force sideways along the facing.
            resultForce = Vector2.up * force + Vector2.right * force * transform.localScale.x / 5;
        } else if (comboDirection == Direction.forward) {
            float force = knockbackPower;
            switch (comboState) {
            case 1:
                force *= 0.3f;
                break;
            case 2:
                force *= 0.7f;
                break;
            case 3:
                force *= 0.1f;
                break;
            }
            resultForce = Vector2.right * force * transform.localScale.x;
        } else if (comboDirection == Direction.down) {
            float force = knockdownPower;
            switch (comboState) {
            case 1:
                force *= 0.2f;
                break;
            case 2:
                force *= 0.3f;
                break;
            case 3:
                force *= 0.3f;
                break;
            }
            // Down plus twice the force sideways along the facing: knockdownPower 10 at step 2
            // gives (6, -3) when facing right.
            resultForce = Vector2.down * force + Vector2.right * force * 2 * transform.localScale.x;
        }

        hittable.getHit(getDMG(), resultForce, point);
        // Each new hit adds 10 to Res, capped at Res_Max.
        Res = Mathf.Min(Res + 10, Res_Max);
    }

    /// <summary>
    /// Returns 0 when the direction has no array. comboState must lie from 1 to the array length or
    /// indexing throws. Example: step 2 with dmgUp {5, 8, 12} gives 8.
    /// </summary>
    int getDMG() {
        int result = 0;
        int[] arr = null;

        switch (comboDirection) {
        case Direction.normal:
            arr = dmgNormal;
            break;
        case Direction.up:
            arr = dmgUp;
            break;
        case Direction.forward:
            arr = dmgForward;
            break;
        case Direction.down:
            arr = dmgDown;
            break;
        }

        if (arr != null) {
            result = arr[comboState - 1];
        }

        return result;
    }

}
