using UnityEngine;
using UnityEngine.AI;

public enum HState { Idle, Walk }

/// <summary>
/// A civilian: a walking one walks its points in turn through its NavMeshAgent, as enemies do.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class HumanFSM : MonoBehaviour {

	[SerializeField] private HState currentState;

	private Transform[] wayPoints;
	private int wayPointIndex;
	private NavMeshAgent agent;

	void Awake () {
		agent = GetComponent<NavMeshAgent>();
	}

	// Update is called once per frame
	void Update () {
		if (currentState == HState.Walk) {
			wayPointIndex = EnemyFSM.OnPatrol(agent, wayPoints, wayPointIndex);
		}
	}

	public void SetupState (HState _state) {
		currentState = _state;
	}

	public void SetupWayPoints (Transform[] _points) {
		wayPoints = _points;
	}
}
