using UnityEngine;

/// <summary>
/// Base of PlayerBase, the playable characters' attacks.
/// </summary>
public class AttackManager : MonoBehaviour {
}
