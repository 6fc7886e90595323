// The scenes the game loads, built as objects since Unity's scene files aren't written here: the
// splash, the menu and the three tracks. Each holds what the scripts look up or are handed.
using System;
using UnityEngine;

public static class Scenes
{
	public static string Build(object level)
	{
		switch (level)
		{
			case 0:
				new GameObject("Splash").AddComponent<Splash>().splashTexture = new Texture2D { name = "splash" };
				return "Splash";
			case 1:
				Menu();
				return "Menu";
			case "Track1Scene":
			case "Track2Scene":
			case "Track3Scene":
				Track();
				return (string)level;
		}
		throw new InvalidOperationException("the game asked for a scene that isn't built here: " + level);
	}

	// The camera turning round the display bike, which the Player controller drives.
	static void Menu()
	{
		new GameObject("Main Camera").AddComponent<MianCameraScript>();
		GameObject bike = Bike("Bike", null, Vector3.zero);
		Player player = bike.AddComponent<Player>();
		player.FrontWheel = Part(bike, "WheelF").GetComponent<WheelCollider>();
		player.BackWheel = Part(bike, "WheelR").GetComponent<WheelCollider>();
		player.GearRatio = new float[] { 4.0f, 3.0f, 2.0f, 1.5f, 1.0f };
		MainSceenScript menu = new GameObject("Menu").AddComponent<MainSceenScript>();
		menu.bike = bike;
		menu.loading = new Texture2D { name = "loading" };
		foreach (var field in typeof(MainSceenScript).GetFields())
			if (field.FieldType == typeof(GUIStyle))
				field.SetValue(menu, new GUIStyle { name = field.Name });
	}

	// A closed circuit of eight waypoints round the origin, radius 50; the bikes start at point8,
	// on the finish line, heading for point1.
	static void Track()
	{
		foreach (string name in new[] { "center", "left", "right" })
			new GameObject(name);
		foreach (string name in new[] { "finishLine", "ring", "Mesh" })
			new GameObject(name).AddComponent<Collider>();
		Transform points = new GameObject("WayPointsContainer").transform;
		for (int i = 1; i <= 8; i++)
			Child(points, "point" + i, Quaternion.Euler(0, 45 * i, 0) * new Vector3(0, 0, 50));
		CoinAct hud = new GameObject("HUD").AddComponent<CoinAct>();
		hud.booster = new GUIStyle { name = "booster" };
		hud.raceOver = new GUIStyle { name = "raceOver" };

		GameObject slip = new GameObject("Slip");
		slip.SetActive(false);
		Transform opponent = new GameObject("opponent").transform;
		Rival<BikePlay1>(Bike("Rival1", opponent, new Vector3(-2, 0.5f, 47)), slip);
		Rival<BikePlay2>(Bike("Rival2", opponent, new Vector3(-2, 0.5f, 53)), slip);

		GameObject bike = Bike("Bike", null, new Vector3(0, 0.5f, 50));
		Child(bike.transform, "Smoke", Vector3.zero);
		Child(bike.transform, "text", Vector3.zero).gameObject.AddComponent<GUIText>();
		Child(bike.transform, "timeText", Vector3.zero).gameObject.AddComponent<GUIText>();
		Child(bike.transform, "mainCamera", new Vector3(0, 3, -6)).gameObject.AddComponent<SmoothFollow>();
		Transform ragdoll = Child(bike.transform, "Ragdoll", Vector3.zero);
		ragdoll.gameObject.SetActive(false);
		foreach (string part in new[] { "Hips", "Spine", "Head" })
			Child(ragdoll, part, Vector3.zero).gameObject.AddComponent<Rigidbody>();
		MotoBike_01 moto = bike.AddComponent<MotoBike_01>();
		bike.AddComponent<TriggerScript>();
		Wire(moto, bike);
		moto.opponent = opponent;
		moto.bikerFallSound = new AudioClip { name = "fall" };
	}

	static void Rival<T>(GameObject bike, GameObject slip) where T : MonoBehaviour, new()
	{
		Wire(bike.AddComponent<T>(), bike);
		foreach (string wheel in new[] { "F", "R" })
		{
			WheelAlignment_Script align = Part(bike, "W" + wheel + "mesh").AddComponent<WheelAlignment_Script>();
			align.CorrespondingCollider = Part(bike, "Wheel" + wheel).GetComponent<WheelCollider>();
			align.SlipPrefab = slip;
		}
	}

	// A bike heading for point1, with its centre of mass, wheels, wheel meshes and rider.
	static GameObject Bike(string name, Transform parent, Vector3 position)
	{
		GameObject bike = Child(parent, name, position).gameObject;
		bike.transform.rotation = Quaternion.Euler(0, 90, 0);
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<AudioSource>();
		bike.AddComponent<Animation>();
		Child(bike.transform, "CoM", new Vector3(0, -0.3f, 0));
		Child(bike.transform, "WheelF", new Vector3(0, 0, 0.7f)).gameObject.AddComponent<WheelCollider>();
		Child(bike.transform, "WheelR", new Vector3(0, 0, -0.7f)).gameObject.AddComponent<WheelCollider>();
		Child(bike.transform, "WFmesh", new Vector3(0, -0.15f, 0.7f));
		Child(bike.transform, "WRmesh", new Vector3(0, -0.15f, -0.7f));
		Child(bike.transform, "man", new Vector3(0, 0.8f, 0)).gameObject.AddComponent<Animation>();
		return bike;
	}

	static Transform Child(Transform parent, string name, Vector3 localPosition)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		child.localPosition = localPosition;
		child.rotation = parent?.rotation ?? Quaternion.identity;
		return child;
	}

	static GameObject Part(GameObject root, string name) =>
		Array.Find(root.GetComponentsInChildren(typeof(Transform)), t => t.name == name)?.gameObject;

	// Hands a script the parts of its bike that share its fields' names, as the scene file does.
	static void Wire(Component script, GameObject bike)
	{
		foreach (var field in script.GetType().GetFields())
			if (Part(bike, field.Name) is GameObject part)
				field.SetValue(script, field.FieldType == typeof(GameObject) ? part : part.transform.GetComponent(field.FieldType.Name));
	}
}
