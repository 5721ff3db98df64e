using UnityEngine;

/// <summary>
/// Shakes its object around where it stood while the duration lasts, then puts it back and
/// disables itself.
/// </summary>
public class CameraShakeManager : MonoBehaviour {

	private float shakeDuration;
	private float shakeAmount;
	private float decreaseFactor;
	private Vector3 originalPos;

	// Update is called once per frame
	void Update () {
		if (shakeDuration > 0) {
			transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shakeDuration -= Time.deltaTime * decreaseFactor;
		} else {
			transform.localPosition = originalPos;
			enabled = false;
		}
	}

	/// <summary>
	/// The duration runs down by _decrease times the frame time, so .1 at .4 lasts a quarter second.
	/// </summary>
	public void SetShakeDuration (float _duration, float _amount, float _decrease) {
		// A hit during a shake keeps the place the first shake started from.
		if (shakeDuration <= 0) {
			originalPos = transform.localPosition;
		}
		shakeDuration = _duration;
		shakeAmount = _amount;
		decreaseFactor = _decrease;
	}
}
