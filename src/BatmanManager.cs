/*
 * Player character that switches both cloth capsule colliders on one second after start-up; its
 * kick and punch handlers only log a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatmanManager : PlayerBase {

    [SerializeField] private CapsuleCollider leftClothCollider;
    [SerializeField] private CapsuleCollider rightClothCollider;
    [SerializeField] private Animator anim;


	// Use this for initialization
	void Start () {
		StartCoroutine(OnSetClothColliders(true));
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	#region cloth colliders
    IEnumerator OnSetClothColliders(bool _active)
    {	
		// For the first second after Start the colliders keep whatever enabled state they had in
		// the scene, and then both get the same flag.
		yield return new WaitForSeconds(1);

		leftClothCollider.enabled = _active;
		rightClothCollider.enabled = _active;

		StopCoroutine(OnSetClothColliders(_active));
    }
	#endregion

	
	public override void On_Kick (int index, bool isKick)
	{
		print("On Kick ...");
	}
	public override void On_Punch (int index, bool isPunch)
	{
		print("On Punch...");
	}
}
