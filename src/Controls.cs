/*
 * Persists each player's chosen input device in PlayerPrefs under two fixed keys and exposes it
 * both as an int and as the Players enum. The enum setters wrap values into range and clear
 * MenuManager.initialized after each change.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    public enum Players { keyboard1, keyboard2, pad1, pad2 }

    const string p1 = "PlayerControls1", p2 = "PlayerControls2";
    /// <summary>
    /// Number of Players members, counted on first use; -1 means not counted yet.
    /// </summary>
    static int _size = -1;
    static int Size
    {
        get
        {
            if (_size < 0) _size = System.Enum.GetValues(typeof(Players)).Length;
            return _size;
        }
    }

    public static int player1
    {
        get
        {
            // Without a saved value, player 1 defaults to 0 (keyboard1) and player 2 to 1
            // (keyboard2).
            return PlayerPrefs.GetInt(p1, 0);
        }
        set
        {
            if(value >= 0 && value <= 3)
                PlayerPrefs.SetInt(p1, value);
            else Debug.LogError("Bad player ID: " + value);
        }
    }

    public static int player2
    {
        get
        {
            return PlayerPrefs.GetInt(p2, 1);
        }
        set
        {
            if (value >= 0 && value <= 3)
                PlayerPrefs.SetInt(p2, value);
            else Debug.LogError("Bad player ID: " + value);
        }
    }

    public static Players Player1
    {
        get
        {
            return (Players)player1;
        }
        set
        {
            // Wraps by the member count: with four members, assigning (Players)5 stores 5 % 4 = 1,
            // which is keyboard2.
            player1 = (int)value % Size;
            MenuManager.initialized = false;
        }
    }

    public static Players Player2
    {
        get
        {
            return (Players)player2;
        }
        set
        {
            player2 = (int)value % Size;
            MenuManager.initialized = false;
        }
    }
}
