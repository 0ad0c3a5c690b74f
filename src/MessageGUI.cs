using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message line on screen (hints, prompts).
/// </summary>
[RequireComponent(typeof(Text))]
public class MessageGUI : MonoBehaviour
{
    static Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    public static void setMessage(string message)
    {
        if (text) text.text = message;
    }
}
