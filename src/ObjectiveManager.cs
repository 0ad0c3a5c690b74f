using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage's tasks on the HUD. Each task line keeps its label and shows "[x] " or "[ ] " before
/// it; a task line stays as the scene set it until a stage shows it.
/// </summary>
public class ObjectiveManager : MonoBehaviour
{
    static ObjectiveManager om;

    /// <summary>
    /// The HUD's task lines by task index.
    /// </summary>
    public Text[] tasks;

    private string[] labels;

    void Awake()
    {
        om = this;
        labels = new string[tasks.Length];
        for (int i = 0; i < tasks.Length; i++)
        {
            labels[i] = tasks[i].text;
        }
    }

    /// <summary>
    /// Shows the task with its state.
    /// </summary>
    public static void initTask(int index, bool done)
    {
        SetTaskVisible(index);
        completeTask(index, done);
    }

    public static void completeTask(int index, bool done = true)
    {
        if (!om) return;
        om.tasks[index].text = (done ? "[x] " : "[ ] ") + om.labels[index];
    }

    public static void SetTaskVisible(int index)
    {
        if (!om) return;
        om.tasks[index].gameObject.SetActive(true);
    }
}
