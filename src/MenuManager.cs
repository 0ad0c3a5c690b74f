using Rewired;
using UnityEngine;

/// <summary>
/// The main menu: Select of player 1's controls starts the stage.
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
