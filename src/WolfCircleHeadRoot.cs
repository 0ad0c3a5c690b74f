/*
 * Arranges its child heads evenly in a circle around a followed object and ends the effect once no
 * heads are left. Awake takes the first child's offset and rotation as the template. Whenever the
 * child count changes, calcDesired records where each head is and where it should go, and Update
 * blends between the two over lerpTime seconds. When the last head is gone, finish triggers the
 * owner's special and destroys the root.
 */
using UnityEngine;

public class WolfCircleHeadRoot : MonoBehaviour
{
    public Transform objectToFollow;
    public BodyHero owner;

    public float dmg;
    public Vector2 knockback;
    /// <summary>
    /// Hides the inherited transform with a field filled in Awake, so every later use reads this
    /// cached value.
    /// </summary>
    Transform transform;
    bool finished = false;

    Vector2 defaultOffset;
    float defaultRotation;
    float defaultOffsetMagnitude;

    int lastChildCount;

    public float lerpTime = 1;
    public float timer;
    public float lerpPercent;
    public Vector2[] lastPositions;
    public Vector2[] desiredPositions;

    float[] lastRotations;
    float[] desiredRotations;

    SpriteRenderer sr;

    void Awake()
    {
        transform = base.transform;
        transform.parent = Collector.projectiles;
        if (transform.childCount > 0)
        {
            Transform child = transform.GetChild(0);
            defaultOffset = child.localPosition;
            defaultOffsetMagnitude = defaultOffset.magnitude;
            defaultRotation = child.localRotation.eulerAngles.z;

            calcDesired();
            timer = lerpTime;
        }
        else
        {
            // Without a template head there is nothing to arrange, so the root removes itself.
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (objectToFollow)
        {
            // Moves halfway to the target every frame, so how fast it catches up depends on the
            // frame rate.
            transform.position = (Vector3.Lerp(transform.position, objectToFollow.position, 0.5f));
        }

        int currentChildCount = transform.childCount;
        if (lastChildCount != currentChildCount)
        {
            calcDesired();
            // Restarts the blend from the heads' current spots, so losing a head makes the rest
            // slide into the new spacing.
            timer = 0;
        }
        timer = Mathf.Clamp(timer + Time.deltaTime, 0, lerpTime);
        lerpPercent = Mathf.Clamp01(timer / lerpTime);
        if (currentChildCount > 0) setUpHeads(currentChildCount);
        else finish();
    }

    void setUpHeads(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform child = transform.GetChild(i);
            // Target offsets are scaled by the first head's sprite alpha, so the ring contracts
            // toward the centre as that sprite fades; with no sprite renderer, alpha is 0 and the
            // heads move to the centre.
            child.localPosition = Vector2.Lerp(lastPositions[i], alpha * desiredPositions[i], lerpPercent);
            var zRotation = Mathf.LerpAngle(lastRotations[i], desiredRotations[i], lerpPercent);
            child.localRotation = (Quaternion.Euler(0, 0, zRotation));
        }
    }

    float alpha
    {
        get
        {
            if (transform.childCount < 1) return 0;
            if (sr) return sr.color.a;
            return 0;
        }
    }

    void calcDesired()
    {
        int count = transform.childCount;
        if (count <= 0) return;

        sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lastChildCount = count;
        lastPositions = new Vector2[count];
        desiredPositions = new Vector2[count];
        lastRotations = new float[count];
        desiredRotations = new float[count];
        // 4 heads give 90° apart, 7 heads give 51.4°.
        float step = 360f / count;
        for (int i = 0; i < count; i++)
        {
            Transform child = transform.GetChild(i);
            lastPositions[i] = child.localPosition;
            lastRotations[i] = child.localRotation.eulerAngles.z;
            // Angles step clockwise from the template: a template at 30° with three heads gives
            // 30, -90 and -210, which the loops below turn into 270 and 150.
            desiredRotations[i] = (defaultRotation - step * i);

            while (lastRotations[i] < 0) lastRotations[i] += 360;
            while (desiredRotations[i] < 0) desiredRotations[i] += 360;

            desiredPositions[i] = Utils.degreesToVector(desiredRotations[i], defaultOffsetMagnitude);
        }
    }

    public void finish()
    {
        // The flag makes finish run once, even if Update calls it again before the destroy takes
        // effect.
        if (finished) return;
        finished = true;

        foreach (WolfCircleHead head in GetComponentsInChildren<WolfCircleHead>())
        {
            head.die();
        }
        owner.special(AttackDirection.up, AttackState.special);
        Destroy(gameObject);
    }
}
