/*
 * Rotates a sprite each frame to face its rigidbody's velocity, and flips it vertically when
 * moving left so it does not appear upside down.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Rigidbody2D))]
public class ProjectileRotationFromRigidBody : MonoBehaviour {

    Rigidbody2D rb;
    SpriteRenderer sr;

    void Awake() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        // Hidden until the first Update has set the rotation.
        sr.enabled = false;
    }

    void Update() {
        sr.enabled = true;
        float angle = vectorToAngle(rb.velocity);

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // At zero horizontal speed the previous flip is kept.
        sr.flipY = rb.velocity.x == 0 ? sr.flipY : rb.velocity.x<0;
    }

    public static float vectorToAngle(Vector2 vector) {
        // Atan2(x, -y) minus 90 gives the usual angle from +x: (1,0) gives 0, (0,1) gives 90 and
        // (0,-1) gives 270.
        float angle = Mathf.Atan2(vector.x, -vector.y);
        float degrees = angle * 180 / Mathf.PI;

        degrees -= 90;
        if (degrees < 0) {
            degrees += 360;
        } else if (degrees > 360) {
            degrees -= 360;
        }
        return degrees;
    }

}
