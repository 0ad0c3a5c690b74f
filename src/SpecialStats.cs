/*
 * Holds a hero's five special attack stats and maps an attack direction onto the slot to read.
 */
using UnityEngine;

/// <summary>
/// A hero's specials: normal 0, forward/left/right 1, up 2, down 3, same 4 (doubles alike).
/// </summary>
public class SpecialStats : ScriptableObject
{
    public AttackStat[] stats = { new AttackStat(), new AttackStat(), new AttackStat(), new AttackStat(), new AttackStat() };

    public static int index(AttackDirection direction)
    {
        switch (direction)
        {
            case AttackDirection.forward:
            case AttackDirection.left:
            case AttackDirection.right:
            // Doubled directions share the slot of their single form; same alone gets slot 4.
            case AttackDirection.doubleLeft:
            case AttackDirection.doubleRight:
                return 1;
            case AttackDirection.up:
            case AttackDirection.doubleUp:
                return 2;
            case AttackDirection.down:
            case AttackDirection.doubleDown:
                return 3;
            case AttackDirection.same:
                return 4;
        }
        // Directions not listed fall to slot 0, so stats[index(d)] stays in range for any
        // direction.
        return 0;
    }
}
