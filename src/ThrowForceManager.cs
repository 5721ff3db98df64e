using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forces are pushed every physics step while thrust is nonzero; once thrust drops to zero,
/// FixedUpdate keeps calling AddForce with zero force.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ThrowForceManager : MonoBehaviour {

	private float thrust;
	private Transform playerDirection;

	Rigidbody rBody;

	// Use this for initialization
	void Start () {
		rBody = GetComponent<Rigidbody>();
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		rBody.AddForce(playerDirection.forward * thrust);
		rBody.AddForce(playerDirection.up * thrust/1.5f);
		rBody.AddTorque (playerDirection.right * thrust);
	}

	/// <summary>
	/// Must be called before the first FixedUpdate, since FixedUpdate reads playerDirection.
	/// </summary>
	public void SetupProperties(float _thrust, Transform _playerDirection, float _mass){
		thrust = _thrust;
		playerDirection = _playerDirection;
        StartCoroutine(SetupProperties_Wait(_mass));
	}

    /// <summary>
    /// After half a second the new mass applies and thrust drops to zero, ending the push.
    /// </summary>
    IEnumerator SetupProperties_Wait(float mass)
    {
        yield return new WaitForSeconds(.5f);
        rBody.mass = mass;
        thrust = 0;
        StopCoroutine(SetupProperties_Wait(mass));
    }
}
