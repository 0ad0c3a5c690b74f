using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message line on screen (hints, prompts). setMessage replaces it; an empty string clears it.
/// </summary>
[RequireComponent(typeof(Text))]
public class MessageGUI : MonoBehaviour
{
    static MessageGUI messageGUI;

    private Text text;

    void Awake()
    {
        messageGUI = this;
        text = GetComponent<Text>();
    }

    public static void setMessage(string message)
    {
        if (messageGUI) messageGUI.text.text = message;
    }
}
