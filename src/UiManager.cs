using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: kill count, level timer and player health, the complete and failed panels, and the
/// punch and kick buttons.
/// </summary>
public class UiManager : MonoBehaviour {

	public static int totalEnemies;
	public static float timeLeft;
	public static bool IsStart;

	[SerializeField] private Text killText;
	[SerializeField] private Text timeText;
	[SerializeField] private Text healthText;
	[SerializeField] private GameObject levelCompletePanel;
	[SerializeField] private GameObject levelFailedPanel;

	void Awake () {
		// Static, so a timer left running by an earlier level must not count down this one.
		IsStart = false;
	}

	// Update is called once per frame
	void Update () {
		if (!IsStart)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			timeLeft = 0;
			OnMissionFailed();
		}
		timeText.text = ((int)timeLeft).ToString();
	}

	public void OnEnemyKill (int _kills) {
		killText.text = _kills + "/" + totalEnemies;
	}

	public void OnMissionCompleted () {
		IsStart = false;
		levelCompletePanel.SetActive(true);
		LevelLockUnlockManager.SetLevelUnlock();
	}

	/// <summary>
	/// Takes the damage off that player's health; none left fails the level as time does.
	/// </summary>
	public void OnPlayerDamage (float _damage, GameObject _player) {
		PlayerUtility utility = _player.GetComponent<PlayerBase>().playerUtility;
		utility.health -= _damage;
		healthText.text = utility.health.ToString();
		if (utility.health <= 0) {
			OnMissionFailed();
		}
	}

	private void OnMissionFailed () {
		IsStart = false;
		levelFailedPanel.SetActive(true);
	}

	#region HUD buttons
	public void OnPunchClick (int _index) {
		FindObjectOfType<PlayerBase>().On_Punch(_index, true);
	}

	public void OnKickClick (int _index) {
		FindObjectOfType<PlayerBase>().On_Kick(_index, true);
	}
	#endregion
}
