/*
 * An asset that holds a multiline biography string, with Inspector context-menu entries that clear
 * it, overwrite it with a fixed message, or log a line.
 */
using UnityEngine;

[CreateAssetMenu]
public class testIXI : ScriptableObject {
    [ContextMenuItem("Reset Biography", "ResetBiography")]
    [ContextMenuItem("Suck a cock", "suckIt")]
    [Multiline(8)]
    public string playerBiography = string.Empty;

    void ResetBiography() {
        playerBiography = string.Empty;
    }

    void suckIt() {
        playerBiography = "In ur FACE !!!!!!!!";
    }

    [ContextMenu("Do Something")]
    void DoSomething() {
        Debug.Log ("Perform operation");
    }
}
