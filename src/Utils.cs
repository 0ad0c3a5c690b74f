using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by every script.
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
    /// By the method's name, so CancelInvoke and IsInvoking with that name still see it.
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

    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        return UnityEngine.Object.Instantiate(prefab, parent);
    }

    public static bool testLuck(float chance)
    {
        return UnityEngine.Random.value < chance;
    }

    /// <summary>
    /// Degrees count from the right, anticlockwise.
    /// </summary>
    public static Vector2 degreesToVector(float degrees, float length = 1f)
    {
        float rad = degrees * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * length;
    }
}
