using UnityEngine;

/// <summary>
/// Held by each enemy; nothing uses it yet.
/// </summary>
public class SoundContainer : MonoBehaviour {
}
