/*
 * Runs an enemy's per-frame decisions, and does nothing while a cinematic plays. It picks a random
 * hero as the target, and picks again when the target is gone or the focus timer runs out. While
 * the body is idle it turns to face the target. It then rebuilds a list of actions whose body
 * cooldown has ended and chooses the first one. That choice is then triggered as a special attack
 * in a fixed direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class MindBro : MindEnemy {
    public enum Action {
        melee    = 1,
        spin     = 2,
        bat      = 4,
        teleport = 8,
    }
    [Header("BRO")]
    public Action chosenAction;
    [HideInInspector]
    public float focusTimer;
    [HideInInspector]
    public Transform focusedTarget;

    [SerializeField]
    private Collider2D mele;
    [SerializeField]
    private Collider2D spin;
    [SerializeField]
    private Collider2D bat;

    BodyBro bodyBro;
    public float focusCooldown = 4;

    [SerializeField]
    List<Action> availableActions = new List<Action>();


    public override void Awake() {
        base.Awake();
        bodyBro = (BodyBro)body;
    }

    public override void Update() {
        if(StageController.CinematicIsPlaying) {
            return;
        }

        // The Unity null check also catches a destroyed target, so a new target is picked the same
        // frame.
        if(focusedTarget == null || Utils.Countdown(ref focusTimer)) {
            FocusOnTarget();
        }

        if(focusedTarget) {
            flip();
            ChoseAction();
            MakeAction();
        }
    }

    void flip() {
        if(focusedTarget && bodyBro.animator.GetCurrentAnimatorStateInfo(0).IsTag("idle")) {
            bodyBro.flip(bodyBro.transform.position.x < focusedTarget.position.x);
        }
    }

    void FocusOnTarget() {
        // An early return keeps the old target and does not reset the timer, so the search runs
        // again next frame.
        if(!bodyBro.startAttack) {
            return;
        }

        var words = new List<BodyHero>(FindObjectsOfType<BodyHero>());

        if(words == null || words.Count <= 0) {
            return;
        }

        for(int i = 0; i < words.Count; i++) {
            if(words[i].IsOnSurface && !bodyBro.shouldAttackOnSurface) {
                // The i-- rechecks the slot that the next element shifts into. For example,
                // removing index 1 of three moves the old index 2 to index 1, which is checked
                // next.
                words.RemoveAt(i--);
            }
        }

        if(words.Count == 0) {
            return;
        }

        focusedTarget = words[Random.Range(0, words.Count)].transform;

        focusTimer = focusCooldown;
    }

    void ChoseAction() {
        // Cleared every frame, so an action appears only if it qualifies right now.
        availableActions.Clear();

        if(focusedTarget) {
            CanTakeAction(Action.melee, mele, bodyBro.hitTimer);
            CanTakeAction(Action.spin, spin, bodyBro.spinTimer);
            CanTakeAction(Action.bat, bat, bodyBro.batTimer);
            // Teleport needs only its timer and does not need hitbox contact.
            CanTakeAction(Action.teleport, bodyBro.teleportTimer);

            // Insertion order melee, spin, bat, teleport sets the priority.
            if(availableActions.Count > 0) {
                chosenAction = availableActions[0];
            } else {
                // A value of 0 matches no case in MakeAction, so no attack starts.
                chosenAction = 0;
            }
        }
    }

    bool CanTakeAction(Action action, Collider2D collider, float timer) {
        // A missing collider counts as not in range.
        if(!collider || !collider.IsTouchingLayers(Layers.GetMask(new Layers.Layer[] { Layers.Player }))) {
            return false;
        }

        return CanTakeAction(action, timer);
    }

    bool CanTakeAction(Action action, float timer) {
        // A positive timer means the action is still cooling down, and Contains stops duplicate
        // entries.
        if(timer > 0 || availableActions.Contains(action)) {
            return false;
        }

        availableActions.Add(action);

        return true;
    }

    void MakeAction() {
        switch(chosenAction) {
            case Action.melee:
                bodyBro.attack(AttackDirection.forward, AttackState.special);
                break;
            case Action.spin:
                bodyBro.attack(AttackDirection.normal, AttackState.special);
                break;
            case Action.bat:
                bodyBro.attack(AttackDirection.down, AttackState.special);
                break;
            case Action.teleport:
                bodyBro.attack(AttackDirection.up, AttackState.special);
                break;
        }
    }
}
