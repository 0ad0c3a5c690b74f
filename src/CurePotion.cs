/*
 * At start, registers its objective task as incomplete. On collection it completes that task in
 * place of the base potion handling.
 */
using UnityEngine;

public class CurePotion : PotionCollectable
{
    public int objectiveInex = 2;

    protected override void Start()
    {
        base.Start();
        ObjectiveManager.initTask(objectiveInex, false);
    }

    protected override void CollectPotion(BodyHero hero)
    {
        isCollected = true;
        ObjectiveManager.completeTask(objectiveInex, true);
    }
}
