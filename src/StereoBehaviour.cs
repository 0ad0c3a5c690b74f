using UnityEngine;

/// <summary>
/// Base of the scene objects that keep a state for each of the two players.
/// </summary>
public class StereoBehaviour : MonoBehaviour
{
}
