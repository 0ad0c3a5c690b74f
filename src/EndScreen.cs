/*
 * The one end screen registers itself in Awake and starts hidden; Show reveals it with the
 * language pack's won or lost title and the given text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen shown when a stage ends.
/// </summary>
public class EndScreen : MonoBehaviour
{
    static EndScreen endScreen;

    public Text titleText;
    public Text descriptionText;

    void Awake()
    {
        endScreen = this;
        gameObject.SetActive(false);
    }

    public static void Show(bool won, string text)
    {
        // Before any end screen has woken, Show does nothing.
        if (!endScreen) return;
        endScreen.gameObject.SetActive(true);
        endScreen.titleText.text = won ? Language.get().won : Language.get().lost;
        endScreen.descriptionText.text = text;
    }
}
