/*
 * ShowString builds a new object with a TextMesh and this component. Each frame the object rises
 * at riseSpeed and its alpha falls from 1 towards 0 over lifeTime, until Countdown reports
 * timeLeft done and the object is destroyed.
 */
using UnityEngine;

/// <summary>
/// A short text in the world (damage, dodges) that rises and fades, then goes.
/// </summary>
public class FloatingText : MonoBehaviour
{
    const float riseSpeed = 1;
    const float lifeTime = 1;

    TextMesh textMesh;
    float timeLeft = lifeTime;

    public static void ShowString(string text, Vector3 position, Color color, bool big = false)
    {
        GameObject go = new GameObject("Floating Text", typeof(TextMesh), typeof(FloatingText));
        go.transform.position = position;
        if (big) go.transform.localScale = Vector3.one * 1.5f;
        TextMesh mesh = go.GetComponent<TextMesh>();
        mesh.text = text;
        mesh.color = color;
    }

    void Awake()
    {
        textMesh = GetComponent<TextMesh>();
    }

    void Update()
    {
        transform.position += Vector3.up * riseSpeed * Time.deltaTime;
        Color c = textMesh.color;
        // Alpha is the share of life left: 0.25 s remaining of a 1 s life gives alpha 0.25.
        c.a = timeLeft / lifeTime;
        textMesh.color = c;
        if (Utils.Countdown(ref timeLeft)) Destroy(gameObject);
    }
}
