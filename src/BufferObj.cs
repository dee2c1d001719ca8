using UnityEngine;

/// <summary>
/// Marks a food item; UIRoot.AddFood counts these to place the next one.
/// </summary>
public class BufferObj : MonoBehaviour {
}
