/*
 * Holds a stage scene's spawn points, bounds, music, hero and pet prefabs and weather values for
 * StageController, and a static tally of enemies killed. The tally is cleared on each StageInfo
 * Awake, so kill counts cover the current stage only.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageInfo : MonoBehaviour
{
    public enum Enemy
    {
        none,
        imp,
        impFire,
        impDoom,
        impDark,
        impFireGrand,
        impToxic,
        impDoomGrand,
        impDarkGrand,
        impShadow,
        impGlitch,
        hound,
        houndDark,
        houndShadow,
        houndGhost,
        grub,
        grubToxic,
        summoner,
        summonerFire,
        summonerDark,
        summonerThunder,
        summonerMaster,
        summonerToxic,
        thug,
        thugFire,
        dodger,
        dodgerFire,
        cerber,
        furrious,
        abbaderon,
        vampireBro,
        vampireWife,
        ghostAbbaderon,

        /// <summary>
        /// Set below none so killedEnemy never counts it.
        /// </summary>
        eyeOfAbbaderon = -100,
    }
    /// <summary>
    /// Static, so counts persist across objects until the next StageInfo Awake clears them.
    /// </summary>
    static Dictionary<StageInfo.Enemy, int> enemiesKilledDictionary = new Dictionary<StageInfo.Enemy, int>();

    public Transform spawnPoint1, spawnPoint2;
    public Transform boundLeft, boundRight;
    public AudioClip music;
    public AudioClip bossMusic;

    [Header("Prefabs")]
    public GameObject werewolfPrefab;
    public GameObject vampirePrefab;
    public Material secondPlayerMaterial;
    public GameObject bat;
    public GameObject dragon;
    public GameObject owl;
    public GameObject escapeEffectPrefab;
    public GameObject appearEffectPrefab;

    [Header("Assets")]
    [SerializeField] public StageValues stageValues;
    public float experienceCap = 1000f;
    public float fadingTime = 2f;
    public float fadingDelay = 2f;

    void Awake()
    {
        enemiesKilledDictionary.Clear();
    }

    void OnEnable()
    {

    }

    void Update()
    {

    }

    public static void killedEnemy(Enemy enemy)
    {
        // none and any negative value are ignored.
        if (enemy <= Enemy.none) return;
        int kills;
        // Removing and re-adding raises the count by one, starting from 1 for a first kill.
        if (enemiesKilledDictionary.TryGetValue(enemy, out kills))
        {
            enemiesKilledDictionary.Remove(enemy);
        }
        else
        {
            kills = 0;
        }
        enemiesKilledDictionary.Add(enemy, kills + 1);
    }

    /// <summary>
    /// Returns 0 for an enemy never counted.
    /// </summary>
    public static int getKilledEnemies(Enemy enemy)
    {
        int kills;
        if (!enemiesKilledDictionary.TryGetValue(enemy, out kills))
        {
            kills = 0;
        }
        return kills;
    }

    /// <summary>
    /// Pet types without a listed prefab spawn nothing.
    /// </summary>
    public void SpawnPet(BodyHero hero, PetController.PetType pet)
    {
        switch (pet)
        {
            case PetController.PetType.shadowBat:
                spawn(hero, bat); break;
            case PetController.PetType.stoneDragon:
                spawn(hero, dragon); break;
            case PetController.PetType.owlSpirit:
                spawn(hero, owl); break;
        }
    }

    /// <summary>
    /// The pet appears at the hero, becomes its active pet and follows the hero's transform.
    /// </summary>
    void spawn(BodyHero hero, GameObject prefab)
    {
        GameObject create = Utils.Instantiate(prefab);
        create.transform.position = hero.transform.position;
        PetController cont = create.GetComponent<PetController>();
        hero.activePet = cont;
        cont.objectToFollow = hero.transform;
    }
}
