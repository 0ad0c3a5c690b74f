using UnityEngine;

/// <summary>
/// A pool of copies of one prefab, kept as its children. get finds the pool of a prefab (made on
/// first use) and hands out an inactive copy made active, or a new one while the pool holds fewer
/// than size; else null.
/// </summary>
public class Pooler : MonoBehaviour
{
    public GameObject prefab;
    public int size = 20;

    public static GameObject get(GameObject prefab)
    {
        Pooler pool = null;
        foreach (Pooler p in FindObjectsOfType<Pooler>())
        {
            if (p.prefab == prefab) pool = p;
        }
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
