using UnityEngine;

/// <summary>
/// Per-stage settings, indexed by stage number: experience cap and weather.
/// </summary>
[CreateAssetMenu]
public class StageValues : ScriptableObject
{
    [System.Serializable]
    public class Values
    {
        public float expCap = 1000f;
        [Range(0, 1)]
        public float rain;
        public float wind;
        [Range(0, 1)]
        public float fog;
        public Color fogColor = Color.white;
        public float lightningMin = 5f;
        public float lightningMax = 15f;
        public bool lightningOn;
    }

    public Values[] stageValues;
}
