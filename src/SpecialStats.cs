using UnityEngine;

/// <summary>
/// Values of a hero's specials, one entry each: normal 0, forward (left, right, doubleLeft,
/// doubleRight) 1, up and doubleUp 2, down and doubleDown 3, same 4.
/// </summary>
public class SpecialStats : ScriptableObject
{
    public AttackStat[] stats = { new AttackStat(), new AttackStat(), new AttackStat(), new AttackStat(), new AttackStat() };

    /// <summary>
    /// Index into stats of the special made in that direction.
    /// </summary>
    public static int index(AttackDirection direction)
    {
        switch (direction)
        {
            case AttackDirection.forward:
            case AttackDirection.left:
            case AttackDirection.right:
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
        return 0;
    }
}
