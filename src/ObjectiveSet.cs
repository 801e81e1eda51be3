using UnityEngine;

/// <summary>
/// Marks the objectives of a level; a daily's sits beside its WaveSettings.
/// </summary>
public class ObjectiveSet : MonoBehaviour
{
}
