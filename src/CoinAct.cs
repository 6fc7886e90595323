using UnityEngine;

/// <summary>
/// The race HUD of each track scene: keeps the race's state, ends the race after three laps,
/// opens the next level of a single race's world, draws the booster and goes back to the menu.
/// </summary>
[System.Serializable]
public class CoinAct : MonoBehaviour {
	public static string race_mode = "Idle"; //Idle while racing, then GameOver or LevelComplete
	public static Rect BoosterRect; //touch area of the booster
	public GUIStyle booster;
	public GUIStyle raceOver;
	
	public void Start () {
		//statics outlive a scene, so each race starts them again
		race_mode = "Idle";
		Common.lap = 0;
		BoosterRect = new Rect(Screen.width*0.8f, Screen.height*0.7f, Screen.width*0.2f, Screen.height*0.3f);
	}
	
	public void Update () {
		if(Common.lap >= 3 && race_mode.Equals("Idle")){
			race_mode = "LevelComplete";
			if(PlayerPrefs.GetInt("Knockout") == 0){//a single race opens the world's next level
				int world = PlayerPrefs.GetInt("World");
				int next = PlayerPrefs.GetInt("Level"+world+"Selected")+1;
				if(next > 3)
					next = 3;
				if(PlayerPrefs.GetInt("Level"+world) < next)
					PlayerPrefs.SetInt("Level"+world, next);
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel(1); //back to the menu
	}
	
	public void OnGUI () {
		GUI.Button(BoosterRect, string.Empty, booster);
		if(!race_mode.Equals("Idle"))
			GUI.Box(new Rect(Screen.width*0.3f, Screen.height*0.4f, Screen.width*0.4f, Screen.height*0.2f), race_mode, raceOver);
	}
}
