using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage's tasks on the HUD: a task line shows "[x] " or "[ ] " before the scene's label.
/// </summary>
public class ObjectiveManager : MonoBehaviour
{
    static ObjectiveManager om;

    public Text[] tasks;

    private readonly Dictionary<Text, string> labels = new Dictionary<Text, string>();

    void Awake()
    {
        om = this;
    }

    public static void initTask(int index, bool done)
    {
        SetTaskVisible(index);
        completeTask(index, done);
    }

    public static void completeTask(int index, bool done = true)
    {
        if (!om) return;
        Text task = om.tasks[index];
        if (!om.labels.ContainsKey(task)) om.labels[task] = task.text;
        task.text = (done ? "[x] " : "[ ] ") + om.labels[task];
    }

    public static void SetTaskVisible(int index)
    {
        if (!om) return;
        om.tasks[index].gameObject.SetActive(true);
    }
}
