/*
 * Spawns a random number of pooled townsfolk once each day, between the stage bounds. Any that
 * would appear inside a camera's view are moved to a tagged escape point. The isNewDay flag links
 * Update and SpawnFolk: night sets it, and a spawn pass clears it.
 */
using UnityEngine;

public class CrowdManager : MonoBehaviour
{
    public static CrowdManager manager;
    public GameObject[] escapePoints;
    public GameObject folkPrefab;
    public int minFolk;
    public int maxFolk;
    GameObject[] folk;
    public float cameraOffset = 10;
    [SerializeField] private bool isNewDay = true;

    public GameObject[] Folk
    {
        get
        {
            return folk;
        }
    }

    void Awake()
    {
        manager = this;
    }

    void Start()
    {
        folk = new GameObject[maxFolk];
        escapePoints = GameObject.FindGameObjectsWithTag("CrowdEscapePoint");
    }

    void Update()
    {
        if (DayNightCycle.Day)
            SpawnFolk();
        else
            isNewDay = true;
    }

    void SpawnFolk()
    {
        if (!isNewDay) return;

        // Random.Range with ints excludes the upper bound, so the count runs from minFolk to
        // maxFolk - 1; objects already in folk slots are reused on later days.
        int amount = Random.Range(minFolk, folk.Length);
        for (int i = 0; i < amount; i++)
        {
            if (!folk[i])
                folk[i] = Pooler.get(folkPrefab);

            StageInfo stageInfo = StageController.sc.GetComponent<StageInfo>();
            float left = stageInfo.boundLeft.transform.position.x;
            float right = stageInfo.boundRight.transform.position.x;
            Vector3 spawnPosition = new Vector3(Random.Range(left, right), 0, 0);

            // Nobody should pop up in front of the players
            if (InCameraSight(spawnPosition))
            {
                float spread = Random.Range(-0.5f, 0.5f);
                // The replacement is a random escape point shifted by up to half a unit, and it is
                // not checked against the cameras again.
                Transform escapePoint = escapePoints[Random.Range(0, escapePoints.Length)].transform;
                spawnPosition = new Vector3(escapePoint.position.x + spread, 0);
            }

            folk[i].transform.position = spawnPosition;
            folk[i].SetActive(true);
        }
        isNewDay = false;
    }

    public bool InCameraSight(Vector3 position)
    {
        CameraFollowScript camera1 = CameraManager.cm.camera1;
        CameraFollowScript camera2 = CameraManager.cm.camera2;
        return CheckCamera(camera1, position) || CheckCamera(camera2, position);
    }

    bool CheckCamera(CameraFollowScript camera, Vector3 position)
    {
        // A camera that follows nothing never counts as seeing a position.
        if (!camera.objectToFollow) return false;

        Vector3 cameraPosition = camera.transform.position;
        // Only x is compared: with the camera at x = 20 and cameraOffset 10, positions strictly
        // between 10 and 30 are in sight.
        return position.x > cameraPosition.x - cameraOffset && position.x < cameraPosition.x + cameraOffset;
    }
}
