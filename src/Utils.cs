using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by every script: timers, invokes by method name, spawning and luck.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Lowers the timer by the frame time, stopping at 0. True once it has reached 0.
    /// </summary>
    public static bool Countdown(ref float timer)
    {
        timer = Mathf.Max(0f, timer - Time.deltaTime);
        return timer <= 0f;
    }

    /// <summary>
    /// Invokes the method by its name, so CancelInvoke and IsInvoking with that name still see it.
    /// </summary>
    public static void Invoke(MonoBehaviour behaviour, Action action, float time)
    {
        behaviour.Invoke(GetFunctionName(action), time);
    }

    public static void InvokeRepeating(MonoBehaviour behaviour, Action action, float time, float repeatRate)
    {
        behaviour.InvokeRepeating(GetFunctionName(action), time, repeatRate);
    }

    public static string GetFunctionName(Action action)
    {
        return action.Method.Name;
    }

    /// <summary>
    /// Walks every living body at the signed horizontal speed (positive is right).
    /// </summary>
    public static void move<T>(IEnumerable<T> bodies, float speed) where T : Body
    {
        if (bodies == null) return;
        foreach (T body in bodies)
        {
            if (body) body.move(speed);
        }
    }

    public static GameObject Instantiate(GameObject prefab)
    {
        return UnityEngine.Object.Instantiate(prefab);
    }

    public static GameObject Instantiate(GameObject prefab, Vector3 position)
    {
        return UnityEngine.Object.Instantiate(prefab, position, prefab.transform.rotation);
    }

    /// <summary>
    /// The copy is made a child of parent, keeping the prefab's local placement.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        return UnityEngine.Object.Instantiate(prefab, parent);
    }

    /// <summary>
    /// True with the given chance: 0.4 is true four times in ten.
    /// </summary>
    public static bool testLuck(float chance)
    {
        return UnityEngine.Random.value < chance;
    }

    /// <summary>
    /// A vector of the given length at the angle in degrees, counted from the right anticlockwise.
    /// </summary>
    public static Vector2 degreesToVector(float degrees, float length = 1f)
    {
        float rad = degrees * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * length;
    }
}
