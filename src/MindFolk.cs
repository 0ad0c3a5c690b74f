/*
 * Update only steers the body towards boundX after GoToBoundPosition sets it, and stops once the
 * bound is within one frame's travel. ForceAttack is a one-off torch throw at a target, launched
 * from the body's blood point when it has one.
 */
using UnityEngine;

/// <summary>
/// A townsfolk's mind: it throws torches and runs to a stage bound when the stage says so.
/// </summary>
public class MindFolk : MindEnemy
{
    [Header("FOLK")]
    public GameObject torchPrefab;
    public float torchSpeed = 8;
    public float torchDmg = 5;
    public float torchKnockback = 3;
    public float runSpeed = 4;

    bool goingToBound;
    float boundX;

    public override void Update()
    {
        if (!goingToBound) return;

        float distance = boundX - transform.position.x;
        // The threshold is one frame's travel: at runSpeed 4 and 0.02 s frames, the folk stops
        // within 0.08 units and move(0) is sent.
        if (Mathf.Abs(distance) <= runSpeed * Time.deltaTime)
        {
            goingToBound = false;
            body.move(0);
        }
        else
        {
            body.move(Mathf.Sign(distance) * runSpeed);
        }
    }

    public void ForceAttack(Transform target)
    {
        Vector2 direction = ((Vector2)(target.position - transform.position)).normalized;
        body.flip(direction.x > 0);
        GameObject torch = Utils.Instantiate(torchPrefab, body.bloodPoint ? body.bloodPoint.position : transform.position);
        // The torch's velocity and knockback share the unit direction, so their strengths are
        // torchSpeed and torchKnockback whatever the distance.
        torch.GetComponent<Projectile>().init(body, direction * torchSpeed, torchDmg, direction * torchKnockback);
    }

    public void GoToBoundPosition(bool left)
    {
        boundX = left ? StageController.boundLeft : StageController.boundRight;
        goingToBound = true;
    }
}
