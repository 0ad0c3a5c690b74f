/*
 * Defines one timed or condition-driven step of a stage script, and extension methods that run a
 * List of steps as a queue. Only the head step updates: its start callback runs once, its update
 * each frame, and it is removed when its countdown ends, its predicate returns true or it throws.
 */
using System.Collections.Generic;

public class StageState
{
    public delegate void StartState();
    public delegate void UpdateState();
    public delegate bool ShouldMoveOn();
    /// <summary>
    /// Sentinel timer value meaning no countdown; the step then ends only through its predicate.
    /// </summary>
    public const float doNotCount = float.MinValue;

    public StageController stageController;
    public float timer;

    private bool initialized;
    private StartState startState;
    private UpdateState updateState;
    private ShouldMoveOn shouldMoveOn;

    /// <summary>
    /// Same as the timed constructor but also records the owning controller.
    /// </summary>
    public StageState(StageController stageController, float timer, StartState startState = null, UpdateState updateState = null, ShouldMoveOn shouldMoveOn = null)
        : this(timer, startState, updateState, shouldMoveOn)
    {
        this.stageController = stageController;
    }

    /// <summary>
    /// Untimed step, ended only by shouldMoveOn.
    /// </summary>
    public StageState(StartState startState = null, UpdateState updateState = null, ShouldMoveOn shouldMoveOn = null)
        : this(doNotCount, startState, updateState, shouldMoveOn) { }

    /// <summary>
    /// Missing callbacks become no-ops and a missing predicate never moves on.
    /// </summary>
    public StageState(float fade = doNotCount, StartState startState = null, UpdateState onFade = null, ShouldMoveOn shouldMoveOn = null)
    {
        this.timer = fade;

        if (startState == null) startState = () => { };
        this.startState = startState;

        if (onFade == null) onFade = () => { };
        this.updateState = onFade;

        if (shouldMoveOn == null) shouldMoveOn = () => { return false; };
        this.shouldMoveOn = shouldMoveOn;
    }

    /// <summary>
    /// Returns true when the step is done.
    /// </summary>
    public bool shouldMoveOnAfterUpdate()
    {
        try
        {
            // The start callback runs on the first update, not at construction.
            if (!initialized)
            {
                startState();
                initialized = true;
            }

            updateState();

            // The countdown is skipped for the sentinel so untimed steps never expire.
            if (timer != doNotCount && Utils.Countdown(ref timer))
            {
                return true;
            }

            // Checked only when the countdown has not ended.
            return shouldMoveOn();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("Stage State ==> " + e);
            // A failing step is logged and treated as finished so the queue keeps going.
            return true;
        }
    }

    /// <summary>
    /// Waits for a dialog to end
    /// </summary>
    public static ShouldMoveOn WaitForDialogDelegate = () => { return !DialogSystem.dialogActive(); };
}

public static class StageStateExtension
{
    /// <summary>
    /// Updates only the first step and removes it when it reports done.
    /// </summary>
    public static void update<T>(this List<T> list) where T : StageState
    {
        if (list == null || list.isFinished()) return;

        if (list[0].shouldMoveOnAfterUpdate())
        {
            list.nextState();
        }
    }

    /// <summary>
    /// Removes the head step; an empty list is left unchanged.
    /// </summary>
    public static void nextState<T>(this List<T> list) where T : StageState
    {
        if (!list.isFinished())
        {
            list.RemoveAt(0);
        }
    }

    /// <summary>
    /// A null list counts as finished.
    /// </summary>
    public static bool isFinished<T>(this List<T> list) where T : StageState
    {
        return list == null || !(list.Count > 0);
    }
}
