using UnityEngine;

/// <summary>
/// The monster's attacks: a punch throws its target away from the monster.
/// </summary>
public class MonsterManager : MonoBehaviour {

	public void PunchAttack (Transform _hand, GameObject _target, int _force) {
		ThrowForceManager throwForce = _target.GetComponent<ThrowForceManager>();
		if (throwForce == null) {
			throwForce = _target.AddComponent<ThrowForceManager>();
		}
		throwForce.SetupProperties(_force, transform, _target.GetComponent<Rigidbody>().mass);
	}
}
