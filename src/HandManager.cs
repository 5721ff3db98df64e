/*
 * Hand hitbox: an Enemy-tagged object takes 50 damage and a punch effect spawns at the hand, while
 * a Car-tagged object, only when isMonster is set, shakes the camera and is passed to the
 * monster's punch attack; only trigger hits play sounds.
 */
using UnityEngine;

public class HandManager : MonoBehaviour {

	[SerializeField] private bool isMonster;

	[SerializeField] private CameraShakeManager cameraShakeManager;
	[SerializeField] private MonsterManager monsterManager;
	[SerializeField] private GameObject punchEffect;

    public AudioManager audioManager;

	// Use this for initialization
	void Start () {
		
	}

	#region collider and collsion methods
	private void OnTriggerEnter (Collider other)
	{

        if(other.gameObject.tag == "Enemy")
        {
			audioManager.Play("Punch");
			// The collider's object must carry an EnemyFSM, or this call fails before the effect
			// spawns.
			other.GetComponent<EnemyFSM>().GetHit(50);

			Instantiate(punchEffect, transform.position, Quaternion.identity);

        }

		if(other.tag == "Car" && isMonster){
			audioManager.Play("CarCrash");

			// The shake component is switched on first, then given its duration values.
			cameraShakeManager.enabled = true;
			cameraShakeManager.SetShakeDuration(.1f, .1f, .4f);

			monsterManager.PunchAttack(transform, other.gameObject, 50);

		}	

		if(other.tag == "Building")
		{
		}
	}

	private void OnTriggerStay (Collider other)
	{
		
	}
	private void OnTriggerExit (Collider other)
	{
		
	}
	private void OnCollisionEnter (Collision other)
	{

		if(other.gameObject.tag == "Enemy"){
			other.collider.GetComponent<EnemyFSM>().GetHit(50);

		Instantiate(punchEffect, transform.position, Quaternion.identity);
		}

		if(other.collider.tag == "Car" && isMonster){

			cameraShakeManager.enabled = true;
			cameraShakeManager.SetShakeDuration(.1f, .1f, .4f);

			// Only cars with a NavMeshAgent are changed: clearing every rigidbody constraint,
			// marking the car not drivable and disabling the agent leaves its motion to the
			// rigidbody.
			if(other.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>()){
			other.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;		
			other.gameObject.GetComponent<CarFSM>().carSettings.IsDrivable = false;
			other.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			}

			// Collision hits pass 60 to PunchAttack, while trigger hits pass 50.
			monsterManager.PunchAttack(transform, other.gameObject, 60);
		}	

		if(other.collider.tag == "Building")
		{
		}
	}
	private void OnCollisionStay (Collision other)
	{
		
	}
	private void OnCollisionExit (Collision other)
	{
		
	}

    #endregion
}
