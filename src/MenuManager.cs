using Rewired;
using UnityEngine;

/// <summary>
/// The main menu: player 1's controls drive it and Select starts the chosen stage. When the
/// controls change it is initialized again with the new ones.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static bool initialized;

    public string stageScene = "Medieval01";

    private Player controls;

    void Update()
    {
        if (!ReInput.isReady) return;

        if (!initialized)
        {
            controls = ReInput.players.GetPlayer(Controls.player1);
            initialized = true;
        }

        if (controls.GetButtonDown("Select"))
        {
            LevelLoad.loadScene(stageScene);
        }
    }
}
