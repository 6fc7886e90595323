/*
 * Drives the title screen's menu flow with immediate-mode GUI. The static flags mainSceen,
 * raceMode, world and level choose which panel OnGUI draws, buttons move between the panels, and
 * Escape in Update steps back one panel. The chosen mode, world and level reach the loaded track
 * scene through PlayerPrefs keys, and the per-world LevelN values decide which levels can be
 * picked. Sound on or off is stored in SoundOff and applied to the bike's AudioSource.
 */
using System;
using UnityEngine;

[Serializable]
public class MainSceenScript : MonoBehaviour
{
	public static bool world;

	public static bool level;

	public static bool raceMode;

	public bool soundBool;

	public GameObject bike;

	public GUIStyle play;

	public GUIStyle sound;

	public GUIStyle moreGames;

	public GUIStyle knockout;

	public GUIStyle singleRace;

	public GUIStyle beatTime;

	public GUIStyle speedCap;

	public GUIStyle world1;

	public GUIStyle world2;

	public GUIStyle world3;

	public GUIStyle level1;

	public GUIStyle level2;

	public GUIStyle level3;

	public GUIStyle levelMenu;

	public GUIStyle WorldMenu;

	public GUIStyle RaceMenu;

	public GUIStyle OverMenu;

	public GUIStyle YesBtn;

	public GUIStyle NoBtn;

	public Texture2D loading;

	public bool loadingBool;

	public bool QuitMenu;

	public Texture2D Title;

	public static bool mainSceen = true;

	public int levelNo;

	/// <summary>
	/// worldNo stays 0 until a world button sets it, so until then Update reads the missing key
	/// Level0, which PlayerPrefs returns as 0, and shows level 2 and level 3 as locked.
	/// </summary>
	public int worldNo;

	public MainSceenScript()
	{
		soundBool = true;
	}

	public virtual void Start()
	{
		loadingBool = false;
		// LevelN holds the highest unlocked level of world N. A missing key reads 0, so on first
		// run level 1 of each of the three worlds is unlocked.
		if (PlayerPrefs.GetInt("Level1") <= 0)
		{
			PlayerPrefs.SetInt("Level1", 1);
		}
		if (PlayerPrefs.GetInt("Level2") <= 0)
		{
			PlayerPrefs.SetInt("Level2", 1);
		}
		if (PlayerPrefs.GetInt("Level3") <= 0)
		{
			PlayerPrefs.SetInt("Level3", 1);
		}
		Title = (Texture2D)Resources.Load("title");
		world = false;
		level = false;
		mainSceen = true;
		raceMode = false;
	}

	public virtual void Awake()
	{
		// These flags are static, so they keep their values across scene loads; resetting them
		// here opens the title panel again when this scene is re-entered.
		world = false;
		level = false;
		mainSceen = true;
		raceMode = false;
	
		// A SoundOff of 0, which is also what an unset key reads, means sound on. The button
		// texture and bike audio are set to match before the first OnGUI.
		if (PlayerPrefs.GetInt("SoundOff") == 0)
		{
			soundBool = true;
			sound.normal.background = (Texture2D)Resources.Load("soundOn");
			bike.GetComponent<AudioSource>().Play();
		}
		else
		{
			soundBool = false;
			bike.GetComponent<AudioSource>().Pause();
			sound.normal.background = (Texture2D)Resources.Load("soundOff");
		}
	}

	public virtual void Update()
	{
		// The four checks run in this order so that one press steps back exactly one panel. Each
		// branch sets a flag whose check has already run this frame; for example, from level it
		// sets world, which was tested earlier.
		if (Input.GetKeyDown(KeyCode.Escape) && mainSceen)
		{
			QuitMenu = !QuitMenu;
			AdmobMIRETRA_Interstitial._showInterstitial();
		}
		if (Input.GetKeyDown(KeyCode.Escape) && raceMode)
		{
			mainSceen = true;
			raceMode = false;
		}
		if (Input.GetKeyDown(KeyCode.Escape) && world)
		{
			raceMode = true;
			world = false;
		}
		if (Input.GetKeyDown(KeyCode.Escape) && level)
		{
			level = false;
			world = true;
		}
		// Example: a value of 2 for Level2 shows level 2 unlocked and level 3 locked. These
		// textures are reloaded on every frame.
		if (PlayerPrefs.GetInt("Level" + worldNo) <= 1)
		{
			level2.normal.background = (Texture2D)Resources.Load("level 2locked");
		}
		else
		{
			level2.normal.background = (Texture2D)Resources.Load("level2");
		}
		if (PlayerPrefs.GetInt("Level" + worldNo) <= 2)
		{
			level3.normal.background = (Texture2D)Resources.Load("level-3-lock");
		}
		else
		{
			level3.normal.background = (Texture2D)Resources.Load("level3");
		}
	}

	public virtual void OnGUI()
	{
		if (loadingBool)
		{
			// The loading strip is anchored at 0.75 of the width and 0.9 of the height, and is
			// 0.2w by 0.05h.
			GUI.DrawTexture(new Rect(Screen.width - Screen.width * 0.25f, Screen.height * 0.9f, Screen.width * 0.2f, Screen.height * 0.05f), loading);
		}
		// Each panel has its own flag, so more than one panel can draw in the same pass; the quit
		// dialog is drawn last.
		if (mainSceen)
		{
			// x = 0.6w − 0.3w = 0.3w, so the title spans 0.3w to 0.9w. Its height is 0.15 of the
			// screen width, which keeps its aspect ratio fixed.
			GUI.DrawTexture(new Rect(0.6f * Screen.width - Screen.width * 0.3f, Screen.height * 0.015f, Screen.width * 0.6f, Screen.width * 0.15f), Title);
			if (GUI.Button(new Rect(0f, 0.6f * Screen.height - Screen.height * 0.05f, Screen.width * 0.3f, Screen.height * 0.15f), string.Empty, play))
			{
				world = false;
				level = false;
				mainSceen = false;
				raceMode = true;
			}
			if (GUI.Button(new Rect(0f, 0.9f * Screen.height - Screen.height * 0.05f, Screen.width * 0.2f, Screen.height * 0.15f), string.Empty, sound))
			{
				if (soundBool)
				{
					soundBool = false;
					bike.GetComponent<AudioSource>().Pause();
					sound.normal.background = (Texture2D)Resources.Load("soundOff");
					// Stores the choice so that Awake restores it the next time the scene loads.
					PlayerPrefs.SetInt("SoundOff", 1);
				}
				else
				{
					soundBool = true;
					bike.GetComponent<AudioSource>().Play();
					sound.normal.background = (Texture2D)Resources.Load("soundOn");
					PlayerPrefs.SetInt("SoundOff", 0);
				}
			}
		}
		if (raceMode)
		{
			GUI.Box(new Rect(0.5f * Screen.width - Screen.width * 0.3f, 0.4f * Screen.height - Screen.height * 0.4f, Screen.width * 0.6f, Screen.height * 0.2f), string.Empty, RaceMenu);
			if (GUI.Button(new Rect(Screen.width * 0.75f - Screen.width * 0.73f, 0.65f * Screen.height - Screen.height * 0.125f, Screen.width * 0.25f, Screen.height * 0.2f), string.Empty, knockout))
			{
				// Knockout = 1 marks knockout mode, which skips the world and level choice and
				// starts on Track1Scene.
				PlayerPrefs.SetInt("KnockOutLevel", 1);
				PlayerPrefs.SetInt("Knockout", 1);
				Application.LoadLevel("Track1Scene");
				loadingBool = true;
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.14f - Screen.width * 0.125f, 0.4f * Screen.height - Screen.height * 0.125f, Screen.width * 0.25f, Screen.height * 0.2f), string.Empty, singleRace))
			{
				world = true;
				level = false;
				mainSceen = false;
				raceMode = false;
				// Knockout is 0 for single race here and 2 for the beat-time button below. At the
				// world panel, this value decides whether a level panel follows.
				PlayerPrefs.SetInt("KnockOutLevel", 0);
				PlayerPrefs.SetInt("Knockout", 0);
			}
			if (GUI.Button(new Rect(Screen.width * 0.145f - Screen.width * 0.12f, 0.9f * Screen.height - Screen.height * 0.125f, Screen.width * 0.25f, Screen.height * 0.22f), string.Empty, beatTime))
			{
				world = true;
				level = false;
				mainSceen = false;
				raceMode = false;
				PlayerPrefs.SetInt("KnockOutLevel", 0);
				PlayerPrefs.SetInt("Knockout", 2);
			}
		}
		if (world)
		{
			GUI.Box(new Rect(0.55f * Screen.width - Screen.width * 0.3f, 0.4f * Screen.height - Screen.height * 0.4f, Screen.width * 0.5f, Screen.height * 0.2f), string.Empty, WorldMenu);
			if (GUI.Button(new Rect(Screen.width * 0.17f - Screen.width * 0.15f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, world1))
			{
				worldNo = 1;
				// Only Knockout 0 opens the level panel. Any other value loads TrackNScene
				// straight away; for example, world 3 loads Track3Scene.
				if (PlayerPrefs.GetInt("Knockout") == 0)
				{
					world = false;
					level = true;
				}
				else
				{
					Application.LoadLevel("Track" + worldNo + "Scene");
					loadingBool = true;
				}
			}
			if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.width * 0.15f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, world2))
			{
				worldNo = 2;
				if (PlayerPrefs.GetInt("Knockout") == 0)
				{
					world = false;
					level = true;
				}
				else
				{
					Application.LoadLevel("Track" + worldNo + "Scene");
					loadingBool = true;
				}
			}
			if (GUI.Button(new Rect(Screen.width * 0.83f - Screen.width * 0.15f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, world3))
			{
				worldNo = 3;
				if (PlayerPrefs.GetInt("Knockout") == 0)
				{
					world = false;
					level = true;
				}
				else
				{
					Application.LoadLevel("Track" + worldNo + "Scene");
					loadingBool = true;
				}
			}
		}
		if (level)
		{
			GUI.Box(new Rect(0.59f * Screen.width - Screen.width * 0.35f, 0.5f * Screen.height - Screen.height * 0.4f, Screen.width * 0.5f, Screen.height * 0.2f), string.Empty, levelMenu);
			if (GUI.Button(new Rect(Screen.width * 0.17f - Screen.width * 0.15f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, level1))
			{
				levelNo = 1;
				// Example: world 2 with level 3 writes World = 2 and Level2Selected = 3, then
				// loads Track2Scene.
				PlayerPrefs.SetInt("World", worldNo);
				PlayerPrefs.SetInt("Level" + worldNo + "Selected", levelNo);
				Application.LoadLevel("Track" + worldNo + "Scene");
				loadingBool = true;
			}
			if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.width * 0.15f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, level2))
			{
				levelNo = 2;
				// A click on a locked level does nothing. Level 2 needs LevelN above 1 and level 3
				// needs it above 2, the same thresholds Update uses to pick the locked textures.
				if (PlayerPrefs.GetInt("Level" + worldNo) > 1)
				{
					PlayerPrefs.SetInt("World", worldNo);
					PlayerPrefs.SetInt("Level" + worldNo + "Selected", levelNo);
					Application.LoadLevel("Track" + worldNo + "Scene");
					loadingBool = true;
				}
			}
			if (GUI.Button(new Rect(Screen.width * 0.78f - Screen.width * 0.1f, 0.6f * Screen.height - Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.3f), string.Empty, level3))
			{
				levelNo = 3;
				if (PlayerPrefs.GetInt("Level" + worldNo) > 2)
				{
					PlayerPrefs.SetInt("World", worldNo);
					PlayerPrefs.SetInt("Level" + worldNo + "Selected", levelNo);
					Application.LoadLevel("Track" + worldNo + "Scene");
					loadingBool = true;
				}
			}
		}
		if (QuitMenu)
		{
			// Screen.width / 3 is integer division. At 1280×720 the box is 853.3 by 480 at (214,
			// 120), roughly centred.
			GUI.Box(new Rect(0.5f * Screen.width - Screen.width / 3, 0.5f * Screen.height - Screen.height / 3, Screen.width / 1.5f, Screen.height / 1.5f), string.Empty, OverMenu);
			if (GUI.Button(new Rect(Screen.width * 0.35f - Screen.width * 0.075f, Screen.height * 0.55f, Screen.width * 0.15f, Screen.height * 0.09f), string.Empty, YesBtn))
			{
				Application.Quit();
			}
			if (GUI.Button(new Rect(Screen.width * 0.65f - Screen.width * 0.075f, Screen.height * 0.55f, Screen.width * 0.15f, Screen.height * 0.09f), string.Empty, NoBtn))
			{
				// No only hides the dialog; Escape on the title panel toggles it as well.
				QuitMenu = false;
			}
		}
	}
}
