/*
 * Runs a stage as a script of steps: Start appends an ordered list of StageState entries to the
 * inherited states list, and Update ticks both that list and a second list, portalStates, which
 * ActivatePortal refills. Each entry carries an entry action, a per-frame action and a condition.
 * The main script walks the heroes in and runs dialogs. It then points the objective arrow at a
 * poisoner, the lich inside it and the entry portal, and waits on the scene's HellRune objects
 * through PortalsNotFound. defeat replaces both lists with a short losing sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class StageControllerRenaissance06 : StageController 
{
	[Header("Stage 16")]
	public Body firstPoisoner;
	/// <summary>
	/// Found at runtime by TryToFindLich and left null if firstPoisoner is missing.
	/// </summary>
	private Body lich;
	private Rune enterPortal;
	private Transform rightBound;
	
	[SerializeField] 
	private int portalID = 1;
	
	/// <summary>
	/// Snapshot of every HellRune in the scene, taken in Initialize; PortalsNotFound prunes
	/// destroyed entries from it.
	/// </summary>
	private List<HellRune> hellPortalsOnScene;
	/// <summary>
	/// Separate step queue for portal activation, ticked in Update alongside states and refilled by
	/// ActivatePortal.
	/// </summary>
	private List<StageState> portalStates = new List<StageState>();
	
	private HellTeleportController portals;

    protected override void Start()
	{
		base.Start();
        states.AddRange(new []
        {
            new StageState(
                StageFader.GetTotalTime,
                () => { },
                () => 
                {
                    // First step: its duration comes from the fader, and each frame the heroes
                    // walk at heroWalk speed.
                    Utils.move<BodyHero>(heroes, speeds.heroWalk);
                },
                () => false),
            
            new StageState(
                this,
                float.MinValue,
                () => 
                {
                    StageController.SetDialog(16, 0);
                    // Fills portals, hellPortalsOnScene, enterPortal and rightBound, which stay
                    // null until now, so no earlier step may use them.
                    Initialize();
                },
                () => { },
                ()=> !DialogSystem.dialogActive()),
            
            new StageState(
                this,
                float.MinValue,
                () => 
                {
	                StageController.EndCinematic();

	                ObjectiveArrow.BothArrows = enterPortal.transform;
                },
                () => { },
                () => false),
            
            new StageState(
                () => 
                {
                    // Without a poisoner this step shows nothing, and its condition is already
                    // true.
                    if (!firstPoisoner)
                    {
                        return;
                    }
                    
					StageController.SetDialog(21, 8);
					
					ObjectiveArrow.BothArrows = firstPoisoner.transform;
                },
                () => { },
                () => !firstPoisoner || !firstPoisoner.IsAlive),
            
            
            new StageState(
                1.0f,
                () => 
                {
                    // When no lich was found, no cinematic starts and the condition is already
                    // true.
                    if (!lich)
                    {
                        return;
                    }
                    
	                StageController.StartCinematic(BodyEnemy.LastPlayerWhoKilled);
					StageController.CamerasFocus(firstPoisoner.transform);
					StageController.CamerasZoomIn(0, 1, 2, 1);
                },
                () => { },
                () => !lich),
            
            
            new StageState(
                () => 
                {
                    if (!lich)
                    {
                        return;
                    }
                    
					StageController.SetDialog(21, 9, BodyEnemy.LastPlayerWhoKilled);

					// Hides every projectile held by the collector while the lich dialog plays.
					foreach (Transform projectile in Collector.projectiles)
					{
						projectile.gameObject.SetActive(false);
					}
                },
                () => { },
                () => !DialogSystem.dialogActive()),
            
            new StageState(
                1.0f,
                () => 
                {
					StageController.ResetCameras();
					StageController.CamerasZoomOut();

					// The lich may already be destroyed at this point, hence the check.
					if (lich) ObjectiveArrow.BothArrows = lich.transform;
				},
                () => { },
                () => !lich),
            
            new StageState(
                () => 
                {
	                StageController.EndCinematic();
                },
                () => { },
                () => !lich),
            
            
            new StageState(
                () => 
                {
	                // Moves the right bound to 6 units right of the entry portal, so a portal at x
	                // = 10 puts the bound at x = 16.
	                rightBound.position = (enterPortal.transform.position + Vector3.right * 6.0f);

	                ObjectiveArrow.BothArrows = enterPortal.transform;
                },
                () => { },
                () => false),
            
            new StageState(
                () => 
                {
					// Forced, so the arrows retarget even during a cinematic; SlowUpdate then
					// keeps them on the active portal.
					UpdateArrow(portals.portals[0].transform, true);
					Utils.InvokeRepeating(this, SlowUpdate, 1.0f, 0.5f);
                },
                null,
                null),
            
            new StageState(
                this,
                1.0f,
                () =>
                {
					StageController.StartCinematic(OnTriggerWin.LastTriggerPlayer);
					StageController.CamerasFocus(portals.portals[0].transform);
                },
                () => { },
                () => false),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
					StageController.SetDialog(16, 1);
                },
                () => { },
                () => !DialogSystem.dialogActive()),
            
            new StageState(
                this,
                1.0f,
                () =>
                {
	                StageController.ResetCameras();
                },
                () => { },
                () => false),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
	                // From here several steps use PortalsNotFound as their condition, which is
	                // true once every HellRune captured in Initialize has been destroyed.
	                StageController.EndCinematic();
                },
                () => { },
                PortalsNotFound),
            
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
					StageController.SetDialog(16, 2);
                },
                () => { },
                PortalsNotFound),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {

                },
                () => { },
                PortalsNotFound),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {

                },
                () => { },
                PortalsNotFound),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
					StageController.SetDialog(16, 3);
                },
                () => { },
                PortalsNotFound),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
					StageController.SetDialog(16, 4);
                },
                () =>
                {
	                // The per-frame action clears the arrow target on every frame while this
	                // dialog step runs.
	                ObjectiveArrow.BothArrows = null;
                },
                () => !DialogSystem.dialogActive()),
            
            new StageState(
                this,
                1.0f,
                () =>
                {

                },
                () => { },
                () => false),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {
					win();
                },
                () => { },
                () => false),
            
            new StageState(
                this,
                float.MinValue,
                () =>
                {

                },
                () => { },
                () => false),
        });
	}

	
	protected override void Update()
	{
		base.Update();
		
		// Ticks the portal queue after the main steps each frame; it stays empty until
		// ActivatePortal fills it.
		portalStates.update();
	}

	private void SlowUpdate()
	{
		// Called by the repeating timer; without force it leaves the arrows alone while a
		// cinematic plays.
		UpdateArrow(portals.GetActivePortal().transform);
	}

	private void UpdateArrow(Transform target, bool force = false)
	{
		// Arrows change only when no cinematic is playing, or during one when force is set.
		if (!StageController.CinematicIsPlaying ||
			StageController.CinematicIsPlaying && force)
		{
			if (hero1)
			{
				// A hero whose body is on the surface is pointed at the entry portal instead of
				// target.
				ObjectiveArrow.mainArrow1.target = hero1.body.IsOnSurface ? enterPortal.transform : target;
			}
			
			if (hero2)
			{
				ObjectiveArrow.mainArrow2.target = hero2.body.IsOnSurface ? enterPortal.transform : target;
			}
		}
	}

	private void Initialize()
	{
		portals = FindObjectOfType<HellTeleportController>();
		hellPortalsOnScene = new List<HellRune>(FindObjectsOfType<HellRune>());
		enterPortal = SpawnerID.FindSpawnerByID(portalID).enterPortal;
		rightBound = stageInfo.boundRight;

		TryToFindLich();
	}

	private void TryToFindLich()
	{
		// Does nothing if the lich is already cached or there is no poisoner to search.
		if (lich || !firstPoisoner)
		{
			return;
		}

		// The true argument includes inactive children, so a lich that is not yet enabled is still
		// found.
		lich = firstPoisoner.GetComponentInChildren<BodyLich>(true);
	}
	
	private bool PortalsNotFound()
	{
		// Destroyed Unity objects compare as false; removing at i and decrementing revisits the
		// shifted index, so for [A, destroyed, B] the middle entry is removed and B is still
		// checked.
		for (var i = 0; i < hellPortalsOnScene.Count; i++)
		{
			if (!hellPortalsOnScene[i])
			{
				hellPortalsOnScene.RemoveAt(i--);
			}
		}

		// An empty list means every portal captured at Initialize is gone.
		if (hellPortalsOnScene.Count == 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Builds the portal sequence for the given portal: a 1.5 cinematic focused on it, 1.5 to open
	/// the next portal and retarget the arrows, 2.0 to open the cage, 1.0 to reset cameras, then
	/// the cinematic ends.
	/// </summary>
	public void ActivatePortal(Transform portal)
	{
		// Clearing first discards any unfinished steps of an earlier activation.
		portalStates.Clear();
		
		portalStates.AddRange(new []
		{
			new StageState(
				this,
				1.5f,
				() =>
				{
					StageController.StartCinematic(OnTriggerWin.LastTriggerPlayer);
					StageController.CamerasFocus(portal);
				},
				() => { },
				() => false),
			
			new StageState(
				this,
				1.5f,
				() =>
				{
					StageController.ShouldMoveOn = true;
					
					portals.OpenNextPortal();
					// Opens the next portal before retargeting, so the forced arrows follow
					// whatever GetActivePortal returns after the opening.
					UpdateArrow(portals.GetActivePortal().transform, true);
				},
				() => { },
				() => false),
			
			new StageState(
				this,
				2.0f,
				() =>
				{
					portals.OpenCage();
				},
				() => { },
				() => false),
			
			new StageState(
				this,
				1.0f,
				() =>
				{
	                StageController.ResetCameras();
				},
				() => { },
				() => false),
			
			new StageState(
				this,
				float.MinValue,
				() =>
				{
					StageController.EndCinematic();
				},
				() => { },
				() => false),
		});
	}

	protected override void defeat()
	{
		// Clearing both queues stops the main script and any portal sequence before the losing
		// steps run.
		states.Clear();
		portalStates.Clear();
		
		states.AddRange(new []
		{
			new StageState(
				() =>
				{
					StageController.SetDialog(16, 5);
				},
				() => { },
				() => !DialogSystem.dialogActive()),
			
			new StageState(
				1.0f,
				() =>
				{

				},
				() => { },
				() => false),
			
			new StageState(
				() =>
				{
					// Reached after the dialog closes and a 1.0 pause; the stage is lost with the
					// time-run-out message.
					lose(Language.@get().loseConditionTimeRunOut);
                },
				() => { },
				() => false)
		});
	}
}
