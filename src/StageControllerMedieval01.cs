/*
 * Runs one stage as an ordered list of StageState steps built in Start. The steps cover the heroes
 * walking in, dialogs and camera pans to the imp patrol, the summoner and the crystal, then a move
 * through the portals to the surface portal, where the crowd throws torches and chases the heroes
 * until win is called. Initialize runs from the second step and fills the scene references that
 * later steps use. Once startChase is set, Update adds walking for heroes and crowd every frame.
 * Task 4 is opened in Start and completed in the step just before the win.
 */
using UnityEngine;

public class StageControllerMedieval01 : StageController {
    [Header("Stage 01")]
    public Transform imp;

    [Header("Stage 01")]
    public Transform firstImpPatrol;

    [SerializeField]
    private BodyFolk[] crowd;

    /// <summary>
    /// Chooses the spawner through SpawnerID.FindSpawnerByID. That spawner's enterPortal becomes
    /// surfacePortal and its returnPortal becomes dungeonPortal.
    /// </summary>
    public int portalID = 1;

    private Sage sage;
    private BodySummoner firstSummoner;
    private Rune surfacePortal;
    private Rune dungeonPortal;
    private BodyCrystal firstCrystal;

    private Transform borderRight;
    private Transform folkAimPoint;

    private bool crystalIsDestroy;
    /// <summary>
    /// Only the third torch step sets this. Nothing resets it, so once true the heroes and crowd
    /// keep walking every frame for the rest of the stage.
    /// </summary>
    private bool startChase;

    /// <summary>
    /// World x position the right stage bound is moved to after an enemy kill, widening the
    /// walkable area toward the surface portal.
    /// </summary>
    private float xPositionBorderRight = 77.78f;
    /// <summary>
    /// Hour written to DayNightCycle when the heroes are placed at the surface portal.
    /// </summary>
    private float dayHour = 11f;

    protected override void Start() {
        base.Start();

        //Objetives
        ObjectiveManager.initTask(4, false);
        //states

        states.AddRange(new[] {
            new StageState(
                StageFader.GetTotalTime,
                () => { },
                () => {
                    // Heroes keep walking at hero speed for the length of the opening fade, taken
                    // from StageFader.GetTotalTime.
                    Utils.move(heroes, speeds.heroWalk);
                },
                () => false),
            new StageState(
                () => {
                    SetDialog(1, 0, null, false);
                    // Initialize is first called here. Every later step that touches borderRight,
                    // the portals, the crystal, the summoner or folkAimPoint relies on it having
                    // run.
                    Initialize();
                },
                () => { },
                () => !DialogSystem.dialogActive()),
            new StageState(
                () => {
                    EndCinematic(true);
                },
                () => { },
                () => false),
            new StageState(1, () => {
                StartCinematic(LastTriggerHero);
                CamerasFocus(firstImpPatrol);
            }, () => { }, () => false),
            new StageState(() => {
                SetDialog(21, 0, LastTriggerHero);
            }, () => { }, () => !DialogSystem.dialogActive()),
            new StageState(1, () => {
                ResetCameras();
                ObjectiveArrow.BothArrows = imp;
            }, () => { }, () => false),
            new StageState(() => {
                EndCinematic(true);
                // The sage is moved far off to x = -100 instead of being removed. The check skips
                // this when Initialize found no Sage.
                if (sage) sage.Teleport(new Vector3(-100, 0, 0));
            }, () => { }, () => false),
            new StageState(() => {
                SetDialog(1, 1, BodyEnemy.LastPlayerWhoKilled);
                // Moves the right bound out to 77.78, opening the way to the surface portal.
                borderRight.position = new Vector3(xPositionBorderRight, 0, 0);
                ObjectiveArrow.BothArrows = surfacePortal.transform;
            }, () => { }, () => false),
            new StageState(() => {
                SetDialog(1, 2);
                MessageGUI.setMessage(Language.get().howToEnterThePortal);
            }, () => {}, () => false),
            new StageState(() => {
                SetDialog(1, 3);
                foreach(BodyHero hero in heroes)
                    hero.flip();

                StartCinematic(LastTriggerHero);
                // An empty string clears the portal hint set by the previous step.
                MessageGUI.setMessage(string.Empty);

                ObjectiveArrow.BothArrows = firstCrystal.transform;
            }, () => { }, () => !DialogSystem.dialogActive()),
            new StageState(
                1,
                () => {
                    // The completion check !firstSummoner uses Unity's destroyed-object null test.
                    // This step and the next two end early once the summoner is destroyed.
                    CamerasFocus(firstSummoner.transform);
                },
                () => { },
                () => !firstSummoner),
            new StageState(() => {
                SetDialog(21, 2, LastTriggerHero);
                // Makes the summoner summon while its dialog plays. The step also ends if the
                // summoner is already gone.
                firstSummoner.ForceSummon();
            }, () => { }, () => !DialogSystem.dialogActive() || !firstSummoner),
            new StageState(
                1,
                () => {
                    ResetCameras();
                },
                () => { },
                () => !firstSummoner),
            new StageState(() => {
                EndCinematic(true);
            }, () => { }, () => false),
            new StageState(
                1,
                () => {
                    StartCinematic(LastTriggerHero);
                    CamerasFocus(firstCrystal.transform);
                },
                () => { },
                () => false),
            new StageState(
                () => {
                    SetDialog(1, 4);
                },
                () => { },
                () => !DialogSystem.dialogActive()),
            new StageState(
                1,
                () => {
                    ResetCameras();
                },
                () => { },
                () => false),
            new StageState(() => {
                EndCinematic(true);
            }, () => { }, () => false),
            new StageState(
                () => {
                    SetDialog(1, 5, BodyCrystal.LastPlayerWhoDestroyed);
                    ObjectiveArrow.BothArrows = dungeonPortal.transform;
                },
                () => { },
                () => false),
            new StageState(
                1,
                () => {
                    StartCinematic();
                    StageFader.ScreenFadingIn(1);
                    // Null hides the objective arrow while the heroes are moved between portals.
                    ObjectiveArrow.BothArrows = null;
                },
                () => { },
                () => false),
            new StageState(1, () => {
                StartCinematic(Rune.LastPlayerUsingPortal);
                // The crowd that Initialize deactivated is shown again only now.
                foreach (BodyFolk folk in crowd) {
                    folk.gameObject.SetActive(true);
                }

                SetPlayersPosition();
                CamerasForceFocus(surfacePortal.transform);

                // Ambient folk from crowdManager are switched off, so only the serialized crowd
                // appears during the chase.
                FolksDisactivate();

                borderRight.gameObject.SetActive(false);

                // Every active BodyEnemy in the scene is deactivated, so no enemies are left for
                // the chase.
                BodyEnemy[] enemies = FindObjectsOfType<BodyEnemy>();
                foreach (var enemy in enemies) {
                    enemy.gameObject.SetActive(false);
                }

                DayNightCycle.dnc.hour = dayHour;
            }, () => { }, () => false),
            new StageState(
                1,
                () => {
                    ScreenFadingOut(1);
                    foreach(BodyHero hero in heroes) {
                        hero.flip(false);
                    }
                },
                () => { },
                () => false),
            new StageState(() => {
                SetDialog(1, 6, BodyCrystal.LastPlayerWhoDestroyed);
                // Places the aim point at the world position of the last portal user. Because it
                // is a child of crowd[0], it then moves along with that folk.
                folkAimPoint.transform.position = Rune.LastPlayerUsingPortal.transform.position;
            }, () => { }, () => !DialogSystem.dialogActive()),
            new StageState(0.5f, () => {
                // Torches are thrown by crowd indices 0, 2, 1 and 0 in turn. Any index that the
                // crowd array does not reach is skipped by the guard in FolkThrowTorch.
                FolkThrowTorch(0);
            }, () => {

            }, () => false),
            new StageState(0.5f, () => {
                FolkThrowTorch(2);
            }, () => {
                // From the second torch onward, the heroes are walked again.
                Utils.move(heroes, speeds.heroWalk);
            }, () => false),
            new StageState(2, () => {
                FolkThrowTorch(1);
                // Hands walking over to Update, which also moves the crowd at folk speed.
                startChase = true;
            }, () => { }, () => false),
            new StageState(3, () => {
                ObjectiveManager.completeTask(4);
                FolkThrowTorch(0);
                }, () => { }, () => false),
            new StageState(
                () => {
                    // Ends the stage as won. The empty one-unit step after it follows as the final
                    // entry.
                    win();
                },
                () => {

                },
                () => false),
            new StageState(1, () => {

            }, () => { }, () => false)
        });
    }

    protected override void Update() {
        // Movement is applied before base.Update runs the current stage step for this frame.
        if (startChase) {
            Utils.move(heroes, speeds.heroWalk);
            Utils.move(crowd, speeds.folk);
        }

        base.Update();
    }

    private void Initialize() {
        // A null crowd makes Initialize return before any reference below is assigned.
        if (crowd == null)
            return;
        foreach(BodyFolk folk in crowd) {
            folk.gameObject.SetActive(false);
        }

        borderRight = stageInfo.boundRight;

        sage = FindObjectOfType(typeof(Sage)) as Sage;
        firstCrystal = FindObjectOfType(typeof(BodyCrystal)) as BodyCrystal;

        dungeonPortal = SpawnerID.FindSpawnerByID(portalID).returnPortal;
        surfacePortal = SpawnerID.FindSpawnerByID(portalID).enterPortal;

        // Needs a GameObject tagged "Objective" that carries a BodySummoner.
        firstSummoner = GameObject.FindGameObjectWithTag("Objective").GetComponent<BodySummoner>();

        folkAimPoint = new GameObject("Folk Aaim:").transform;
        // Parenting to crowd[0] needs at least one folk in the crowd and keeps the aim point
        // moving with it.
        folkAimPoint.transform.SetParent(crowd[0].transform);
    }

    //Private

    private void SetPlayersPosition() {
        foreach (BodyHero player in heroes) {
            // The hero matched by OnTriggerWin.LastTriggerPlayer gets an offset of 0.5 and every
            // other hero gets -0.5, so the heroes are not placed on the same spot at the portal.
            if (player.mind == OnTriggerWin.LastTriggerPlayer) {
                SetPosition(player, surfacePortal.transform.position, true, 0.5f);
            }
            else {
                SetPosition(player, surfacePortal.transform.position, true, -0.5f);
            }
            // Interrupts any teleport in progress so it does not override the position just set.
            player.Teleporter.Interrupt();
        }
    }
    /// <summary>
    /// Disactivate base FolkDespawners
    /// </summary>
    private void FolksDisactivate() {
        for (int i = 0; i < crowdManager.Folk.Length; i++) {
            // Null entries in crowdManager.Folk are skipped.
            if (crowdManager.Folk[i]) {
                crowdManager.Folk[i].SetActive(false);
            }
        }

        // The manager object itself is disabled after its folk.
        crowdManager.gameObject.SetActive(false);
    }
    /// <summary>
    /// Make a folk throw a torch at the aim point
    /// </summary>
    /// <param name="index">Index of the folk in the crowd</param>
    private void FolkThrowTorch(int index) {
        if (crowd == null || crowd.Length <= index)
            return;

        // The crowd member's mind is cast to MindFolk so ForceAttack can target the aim point.
        MindFolk mind = crowd[index].mind as MindFolk;

        mind.ForceAttack(folkAimPoint);

    }
}
