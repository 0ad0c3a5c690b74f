using UnityEngine;

/// <summary>
/// A pool of copies of one prefab, kept as its children and made on first use.
/// </summary>
public class Pooler : MonoBehaviour
{
    public GameObject prefab;
    public int size = 20;

    /// <summary>
    /// An inactive copy made active, a new one below size, else null.
    /// </summary>
    public static GameObject get(GameObject prefab)
    {
        Pooler pool = System.Array.Find(FindObjectsOfType<Pooler>(), p => p.prefab == prefab);
        if (!pool)
        {
            pool = new GameObject(prefab.name + " Pool").AddComponent<Pooler>();
            pool.prefab = prefab;
        }

        foreach (Transform child in pool.transform)
        {
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);
                return child.gameObject;
            }
        }
        if (pool.transform.childCount >= pool.size) return null;
        return Utils.Instantiate(prefab, pool.transform);
    }
}
