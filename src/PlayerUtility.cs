/// <summary>
/// The player's state that the HUD reads: health, 100 to start.
/// </summary>
[System.Serializable]
public class PlayerUtility {

	public float health = 100;
}
