using UnityEngine;
using UnityEngine.AI;

public enum State { Idle, Patrol, Dead }
public enum EnemyType { Normal, Strong }

/// <summary>
/// An enemy's type, health and state. A patrolling enemy walks its patrol points in turn; with no
/// health left it dies once and reports the kill to GameController.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class EnemyFSM : MonoBehaviour {

	[SerializeField] private State currentState;
	[SerializeField] private EnemyType enemyType;
	[SerializeField] private float health;

	private Transform[] wayPoints;
	private int wayPointIndex;
	private NavMeshAgent agent;

	void Awake () {
		agent = GetComponent<NavMeshAgent>();
	}

	// Update is called once per frame
	void Update () {
		if (currentState == State.Patrol) {
			wayPointIndex = OnPatrol(agent, wayPoints, wayPointIndex);
		}
	}

	/// <summary>
	/// Sends the agent on to the next point once it has reached the one it walks to, and returns
	/// that point's index.
	/// </summary>
	public static int OnPatrol (NavMeshAgent _agent, Transform[] _points, int _index) {
		if (_points.Length > 0 && _agent.remainingDistance < .1f) {
			_index = (_index + 1) % _points.Length;
			_agent.SetDestination(_points[_index].position);
		}
		return _index;
	}

	/// <summary>
	/// A strong enemy takes three punches of 50, a normal one two.
	/// </summary>
	public void OnSetupEnenmyType (EnemyType _type) {
		enemyType = _type;
		health = _type == EnemyType.Strong ? 150 : 100;
	}

	public void OnSetupState (State _state) {
		currentState = _state;
	}

	public void OnWayPointsSetup (Transform[] _points) {
		wayPoints = _points;
	}

	/// <summary>
	/// A dead enemy takes no more hits, so each kill is counted once.
	/// </summary>
	public void GetHit (int _damage) {
		if (currentState == State.Dead)
			return;

		health -= _damage;
		if (health <= 0) {
			currentState = State.Dead;
			Destroy(gameObject);
			FindObjectOfType<GameController>().OnKillUpdate();
		}
	}
}
