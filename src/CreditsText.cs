/*
 * Keeps this renderer on its parent's sorting layer with an order one higher, so it draws just
 * above the parent. Start applies this once, and updateText can apply it again.
 */
using UnityEngine;

public class CreditsText : MonoBehaviour
{
    TextMesh textMesh;
    public int langNumber;

    Renderer myRenderer;
    Renderer parentRenderer;
    // Use this for initialization
    void Start ()
    {
        myRenderer = GetComponent<Renderer>();
        parentRenderer = transform.parent.GetComponent<Renderer>();
        updateText();
    }

    public void updateText()
    {
        // --- Sorting Layers
        myRenderer.sortingLayerID = parentRenderer.sortingLayerID;
        myRenderer.sortingOrder = parentRenderer.sortingOrder + 1;
    }
}
