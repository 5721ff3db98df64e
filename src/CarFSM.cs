using UnityEngine;

/// <summary>
/// A car of the city. The monster's hits knock it loose and mark it not drivable.
/// </summary>
public class CarFSM : MonoBehaviour {

	[System.Serializable]
	public class CarSettings {
		public bool IsDrivable = true;
	}

	public CarSettings carSettings;
}
