/*
 * Runs a medieval stage as a list of StageState entries that Start appends after calling
 * base.Start. Each entry's startState runs when the entry is entered and onFade runs during its
 * fade. shouldMoveOn decides when to advance, and most entries here return false, so this file
 * never advances them itself. The second state calls Initialize, which caches the bound, portals,
 * cerber, finish point and furrious that later states dereference. Each frame, Update stops the
 * day-night clock after hour 23, lets furrious pace and fire near its start point, and, once the
 * win flag is set, walks the last trigger hero.
 */
using UnityEngine;

public class StageControllerMedieval02 : StageController
{
    [Header("Stage 02")]
    public Transform hound;
    [SerializeField]
    private Transform furriousCameraPosition;
    private Transform leftBound;
    private Transform stageFinishPoint;
    [SerializeField]
    private float xBoundPosition = 40f;
    [SerializeField]
    private float hoursPerSecond = 0.2f;
    [SerializeField]
    private int surfacePortalID = 1;
    [SerializeField]
    private int cerberPortalID = 3;
    private Rune surfacePortal;
    private Rune cerberPortal;
    /// <summary>
    /// Counts down between furrious decisions; after each decision it is reset to a value from 2 to
    /// 3.
    /// </summary>
    private float timer = 2f;
    /// <summary>
    /// Gates all furrious activity; a skipped fire roll sets it to 2 or 3, because the int overload
    /// of Random.Range excludes its upper bound.
    /// </summary>
    private float idleTimer = 2f;
    private BodyCerber cerber;
    private bool stageWin;
    private BodyFurrious furrious;
    private Vector3 furryStartPosition;
    /// <summary>
    /// Walking direction furrious keeps until its next decision.
    /// </summary>
    private bool moveRight;
    protected override void Start()
    {
        // The entries below are appended to states in this order after whatever base.Start has set
        // up.
        base.Start();
        states.AddRange(new[]
        {
            new StageState
            (
                fade: StageFader.GetTotalTime,
                onFade: () =>
                {
                    // During the intro fade, which lasts StageFader.GetTotalTime, heroes keep
                    // walking at walk speed.
                    Utils.move(heroes, speeds.heroWalk);
                },
                startState: () => { DayNightCycle.dnc.hoursPerSecond = 0; },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () => { SetDialog(2, 0); Initialize();},
                onFade: () => { },
                shouldMoveOn: () => { return !DialogSystem.dialogActive(); }
            ),
            new StageState
            (
                startState: () =>
                {
                    // The clock restarts only now, after the first dialog has closed.
                    DayNightCycle.dnc.hoursPerSecond = hoursPerSecond;
                    ObjectiveArrow.BothArrows = surfacePortal.transform;
                    EndCinematic(true);
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    furrious.animator.SetTrigger("Howl");
                    SetDialog(2, 1);
                    StartCinematic(OnTriggerWin.LastTriggerPlayer);
                    // The camera is refocused only when a camera position was assigned in the
                    // inspector; otherwise the cinematic keeps its default focus.
                    if (furriousCameraPosition) CamerasFocus(furriousCameraPosition);
                    ObjectiveArrow.BothArrows = null;
                },
                onFade: () =>
                {
                    Utils.move(heroes, speeds.heroWalk);
                },
                shouldMoveOn: () => { return !DialogSystem.dialogActive(); }
            ),
            new StageState
            (
                fade: 1,
                startState: () =>
                {
                    // The bound moves first because SetPlayersPosition places heroes relative to
                    // it; the cameras are then reset to the new spot.
                    leftBound.position = new Vector3(xBoundPosition, 0, 0);
                    SetPlayersPosition();
                    ResetCameras(false, true);
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    EndCinematic(true);
                    ObjectiveArrow.BothArrows = surfacePortal.transform;
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    SetDialog(2, 2, Rune.LastPlayerUsingPortal);
                    // The arrow moves from the surface portal to the cerber portal.
                    ObjectiveArrow.BothArrows = cerberPortal.transform;
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                fade: 1,
                startState: () =>
                {
                    StartCinematic(OnTriggerWin.LastTriggerPlayer);
                    ObjectiveArrow.BothArrows = null;
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                fade: 1,
                startState: () => { CamerasFocus(cerber.transform); },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    // Dialog 2,3 is aimed at whoever used a portal last, and the objective list
                    // switches from task 0 to task 2.
                    SetDialog(2, 3, Rune.LastPlayerUsingPortal);
                    ObjectiveManager.SetTaskVisible(2);
                    ObjectiveManager.completeTask(0, false);
                },
                onFade: () => { },
                shouldMoveOn: () => { return !DialogSystem.dialogActive(); }
            ),
            new StageState
            (
                fade: 1,
                startState: () =>
                {
                    ObjectiveArrow.BothArrows = cerber.transform;
                    // Cerber's mind is disabled in Initialize and is enabled only here, after the
                    // cinematic focus and dialog.
                    cerber.mind.enabled = true;
                    ResetCameras(false, true);
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    EndCinematic(true);
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    // Guides players to the object tagged "Objective" that Initialize found.
                    ObjectiveArrow.BothArrows = stageFinishPoint;
                    SetDialog(2, 4, BodyEnemy.LastPlayerWhoKilled);
                    ObjectiveManager.SetTaskVisible(3);
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                fade: 2,
                startState: () =>
                {
                    ObjectiveArrow.BothArrows = null;
                    StartCinematic(LastTriggerHero);
                    SetCamerasFree();
                    // From now on, Update walks LastTriggerHero every frame while it exists.
                    stageWin = true;
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () =>
                {
                    // Calls win once the final cinematic state has been entered.
                    win();
                },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            ),
            new StageState
            (
                startState: () => { },
                onFade: () => { },
                shouldMoveOn: () => { return false; }
            )
        });
    }

    /// <summary>
    /// Needs spawners with both portal IDs, a BodyCerber, a BodyFurrious and an object tagged
    /// "Objective"; when FindObjectOfType finds nothing it returns null, and the next dereference
    /// throws.
    /// </summary>
    private void Initialize()
    {
        leftBound = stageInfo.boundLeft;
        surfacePortal = SpawnerID.FindSpawnerByID(surfacePortalID).enterPortal;
        cerberPortal = SpawnerID.FindSpawnerByID(cerberPortalID).enterPortal;
        cerber = FindObjectOfType<BodyCerber>();
        cerber.mind.enabled = false;
        stageFinishPoint = GameObject.FindGameObjectWithTag("Objective").transform;
        furrious = FindObjectOfType<BodyFurrious>();
        // Anchors the ±5 unit range furrious paces within.
        furryStartPosition = furrious.transform.position;
    }

    protected override void Update()
    {
        // Runs before base.Update, so the clock is already stopped during that frame's state
        // logic.
        if (DayNightCycle.dnc.hour > 23)
            DayNightCycle.dnc.hoursPerSecond = 0;

        base.Update();

        // Unity's null check skips furrious before Initialize runs and after the object is
        // destroyed.
        if (furrious)
            FurryActions();

        if (stageWin && LastTriggerHero)
            LastTriggerHero.bodyHero.move(speeds.heroWalk);
    }

    private void SetPlayersPosition()
    {
        // With xBoundPosition 40, the player who triggered last lands at (43,0,0) and every other
        // hero at (42,0,0).
        foreach (var p in heroes)
        {
            if (p.mind == OnTriggerWin.LastTriggerPlayer)
                p.transform.position = leftBound.position + Vector3.right * 3f;
            else
                p.transform.position = leftBound.position + Vector3.right * 2f;
        }
    }

    private void FurryActions()
    {
        // Nothing happens until Countdown on idleTimer reports true; after that, each frame either
        // walks furrious or, when Countdown on timer reports true, makes a new decision.
        if (Utils.Countdown(ref idleTimer))
        {
            if (Utils.Countdown(ref timer))
            {
                // There is a 40% chance to fire, split evenly between FireUp and FireDown;
                // otherwise furrious goes idle again.
                if (Utils.testLuck(0.4f))
                {
                    if (Utils.testLuck(0.5f))
                        furrious.animator.SetTrigger("FireUp");
                    else
                        furrious.animator.SetTrigger("FireDown");
                }
                else
                {
                    idleTimer = Random.Range(2, 4);
                }
                
                timer = Random.Range(2f, 3f);
                moveRight = Utils.testLuck(0.5f) ? true : false;
                // The random direction is overridden near the edges: with a start x of 10,
                // furrious is forced right below 5 and left above 15.
                if (furrious.transform.position.x < furryStartPosition.x - 5)
                    moveRight = true;
                if (furrious.transform.position.x > furryStartPosition.x + 5)
                    moveRight = false;
            }
            else furrious.move(moveRight, 1);
        }
    }
}
