using UnityEngine;

/// <summary>
/// Reads the menu's choice for the race: the arena saved as "gamearena" and the car saved as
/// "gamecar", which becomes the car camera's player car under the saved nickname.
/// </summary>
public class ArenaManager : MonoBehaviour {

	public string[] arenaNames;
	[HideInInspector]
	public string ArenaName;

	void Awake () {
		ArenaName = arenaNames[PlayerPrefs.GetInt ("gamearena")];
		Transform car = FindObjectOfType<CarManager> ().cars[PlayerPrefs.GetInt ("gamecar")];
		FindObjectOfType<RCCCarCamera> ().playerCar = car;
		car.GetComponent<Scores> ().pName = PlayerPrefs.GetString ("nickname");
	}
}
