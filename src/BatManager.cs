/*
 * When a collider tagged "Player" hits this object, spawns the bat effect at the first contact
 * point and reports 10 damage to a UiManager looked up at startup.
 */
using UnityEngine;
using System.Collections;

public class BatManager : MonoBehaviour {
	[SerializeField]
	private GameObject batEffect;
	private UiManager uiManager;

	// Use this for initialization
	void Start () {
		StartCoroutine (FindUiManager());
	}

	/// <summary>
	/// Searches for a UiManager, waits a frame, then starts itself again while none is found.
	/// </summary>
	IEnumerator FindUiManager(){
		uiManager = FindObjectOfType<UiManager> ();
		yield return null;
		StopCoroutine (FindUiManager());
		if (uiManager == null) {
			StartCoroutine (FindUiManager());
		}
	}

	void OnCollisionEnter(Collision _other){
		if (_other.gameObject.tag == "Player") {
			Instantiate (batEffect, _other.contacts [0].point, Quaternion.identity);
			if (uiManager) {
				uiManager.OnPlayerDamage (10f, _other.gameObject);
			}
		}
	}
}
