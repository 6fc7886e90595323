// The start: does the engine's part for the game. It loads scene 0, then reads the player's input a
// line at a time (typed or piped), runs a frame, or the frames of a wait, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The usage text printed after any line that Do rejects. An optional OBJ names the target
	/// object and falls back to Bike.
	/// </summary>
	const string Lines = "wait S | click X Y | key K | hold K | release K | axis Horizontal|Vertical V | tilt X | " +
		"touch X Y | touch off | speed V [OBJ] | slip V [OBJ] | air on|off | enter NAME [OBJ] | hit NAME [OBJ] | place OBJ X Y Z";
	/// <summary>
	/// This map is static, so it outlives scene loads. Run skips any body whose object is no longer
	/// in Engine.objects, so a body from an unloaded scene stays here but never moves again.
	/// </summary>
	static readonly Dictionary<Rigidbody, float> speeds = new Dictionary<Rigidbody, float>();
	/// <summary>
	/// Holds the last value printed for each PlayerPrefs key, so Print reports only keys that are
	/// new or have changed.
	/// </summary>
	static readonly Dictionary<string, int> prefsSeen = new Dictionary<string, int>();

	public static void Main()
	{
		// Makes the numbers that Print formats use a dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must be set before Load, which calls it to build the scene.
		Engine.scenes = Scenes.Build;
		try
		{
			Engine.Load(0);
			Print();
			string line;
			// Quit is checked before each read, so no further line is read once a script calls
			// Application.Quit.
			while (!Application.quit && (line = Console.ReadLine()) != null)
			{
				// Blank lines run no frame and print nothing.
				if (line.Trim().Length == 0)
					continue;
				if (Do(line))
					Print();
				else
					Console.WriteLine("lines taken: " + Lines);
			}
		}
		catch (InvalidOperationException e)
		{
			// For example, the exception Scenes.Build throws for a level it does not build. The
			// run stops here and the message is printed.
			Console.WriteLine(e.Message);
		}
		Console.WriteLine(Application.quit ? "The game quit." : "End of input.");
	}

	// Does what one input line says, then runs its frames; false for a line it doesn't take.
	public static bool Do(string line)
	{
		// Empty entries are dropped, so repeated spaces between words are harmless.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float N(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// Uses word i when it is present, else Bike. Find gives null when no active object has
		// that name, and the NullReferenceException that follows becomes a rejected line.
		GameObject Obj(int i) => GameObject.Find(w.Length > i ? w[i] : "Bike");
		try
		{
			switch (w[0])
			{
				case "wait":
					// Wait runs its own frames and returns at once, skipping the single frame at
					// the end. For example, wait 1 runs Round(1 / 0.02) = 50 frames.
					Run(N(1));
					return true;
				case "click":
					Input.click = new Vector2(N(1), N(2));
					break;
				case "key":
					// Engine.Frame clears pressed at the end of a frame, so GetKeyDown sees this
					// key only in the one frame run below. An unknown key name throws
					// ArgumentException, and the line is rejected.
					Input.pressed.Add(Enum.Parse<KeyCode>(w[1], true));
					break;
				case "hold":
				case "release":
					KeyCode key = Enum.Parse<KeyCode>(w[1], true);
					if (w[0] == "hold")
						Input.held.Add(key);
					else
						Input.held.Remove(key);
					break;
				case "axis":
					Input.axes[w[1]] = N(2);
					break;
				case "tilt":
					// Y and Z go back to 0 on each tilt.
					Input.acceleration = new Vector3(N(1), 0, 0);
					break;
				case "touch":
					// The typed Y is measured from the top and flipped to Unity's bottom-left
					// origin. For example, touch 100 80 gives (100, 400) on the 480-pixel-high
					// screen. The touch stays until touch off.
					Input.touches = w[1] == "off" ? new Touch[0]
						: new[] { new Touch { position = new Vector2(N(1), Screen.height - N(2)), phase = TouchPhase.Stationary } };
					break;
				case "speed":
					GameObject mover = Obj(2);
					// An object without a Rigidbody gives a null key, and the
					// ArgumentNullException this throws is an ArgumentException, so the line is
					// rejected.
					speeds[mover.GetComponent<Rigidbody>()] = N(1);
					foreach (WheelCollider wheel in mover.GetComponentsInChildren(typeof(WheelCollider)))
						wheel.rpm = N(1) / (2 * MathF.PI * wheel.radius) * 60;
					break;
				case "slip":
					foreach (WheelCollider wheel in Obj(2).GetComponentsInChildren(typeof(WheelCollider)))
						wheel.sidewaysSlip = N(1);
					break;
				case "air":
					foreach (WheelCollider wheel in GameObject.Find("Bike").GetComponentsInChildren(typeof(WheelCollider)))
						wheel.isGrounded = w[1] == "off";
					break;
				case "enter":
					Obj(2).SendMessage("OnTriggerEnter", GameObject.Find(w[1]).GetComponent<Collider>());
					break;
				case "hit":
					// Builds a Collision with a single contact whose otherCollider is the named
					// object's collider.
					Obj(2).SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = GameObject.Find(w[1]).GetComponent<Collider>() } } });
					break;
				case "place":
					// The object is looked up before the numbers are parsed, so a line with
					// missing or bad numbers is rejected before the position changes.
					Obj(1).transform.position = new Vector3(N(2), N(3), N(4));
					break;
				default:
					return false;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
		{
			return false;
		}
		// Every other line that is taken runs one frame, so the scripts react to it before the
		// screen is printed.
		Run(Time.deltaTime);
		return true;
	}

	// The physics stand-in's one motion: a body given a speed moves straight ahead at it.
	static void Run(float seconds)
	{
		// The frame count is rounded with banker's rounding. For example, 0.05 s gives 2.5, which
		// becomes 2 frames.
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quit; i++)
		{
			foreach (var (body, speed) in speeds)
				if (Engine.objects.Contains(body.gameObject))
				{
					// Runs before each frame, so the scripts see the new velocity. For example,
					// speed 10 moves a body 0.2 units per 0.02 s frame.
					body.velocity = body.transform.rotation * Vector3.forward * speed;
					body.transform.position += body.velocity * Time.deltaTime;
				}
			Engine.Frame();
		}
	}

	static void Print()
	{
		Console.WriteLine($"== {Application.loadedLevelName}   t = {Time.time:0.00} s");
		foreach (string drawn in GUI.drawn)
			Console.WriteLine("  " + drawn);
		foreach (GameObject o in Engine.objects.Where(o => o.active))
		{
			if (o.GetComponent<GUIText>() is GUIText text)
				Console.WriteLine($"  text {o.name}: \"{text.text}\"");
			if (o.GetComponent<AudioSource>() is AudioSource sound)
			{
				Console.WriteLine($"  sound {o.name}: {sound.state}, pitch {sound.pitch:0.00}" + string.Concat(sound.oneShots.Select(c => ", played " + c)));
				// Each one-shot sound is reported once.
				sound.oneShots.Clear();
			}
		}
		if (GameObject.Find("Main Camera") is GameObject camera)
			Console.WriteLine($"  camera: turned {camera.transform.rotation.eulerAngles.y:0.#} degrees");
		GameObject bike = GameObject.Find("Bike");
		if (bike?.GetComponent<Player>() is Player player)
			Console.WriteLine($"  display bike: gear {player.CurrentGear}, motorTorque {player.BackWheel.motorTorque:0.#}, steerAngle {player.FrontWheel.steerAngle:0.#}, lean {player.transform.rotation.eulerAngles.z:0.#}, drag {player.rigidbody.drag:0.###}");
		// Only the track scenes build a HUD.
		if (GameObject.Find("HUD") != null)
		{
			// The else branch is taken once Bike is inactive or gone, or once its MotoBike_01 has
			// been destroyed.
			if (bike?.GetComponent<MotoBike_01>() is MotoBike_01 moto)
			{
				// Euler z runs from 0 to 360 and is shown from -180 to 180. For example, 350 is
				// shown as -10.
				float lean = moto.transform.rotation.eulerAngles.z;
				Console.WriteLine($"  bike: speed {moto.rigidbody.velocity.magnitude:0.#}, motorTorque {moto.WheelR.motorTorque:0.#}, brakeTorque {moto.WheelR.brakeTorque:0.#}, " +
					$"steerAngle {moto.WheelF.steerAngle:0.##}, lean {(lean > 180 ? lean - 360 : lean):0.#}, animation {moto.animation.playing}/{moto.man.animation.playing}, " +
					$"smoke {(moto.Smoke.active ? "on" : "off")}, waypoint point{MotoBike_01.currentWaypoint}");
			}
			else
				Console.WriteLine($"  bike: crashed, controls off; the camera follows {GameObject.Find("mainCamera").GetComponent<SmoothFollow>().target.name}");
			if (GameObject.Find("Rival1")?.GetComponent<BikePlay1>() is BikePlay1 r1)
				Rival(r1, r1.WheelF, r1.WheelR, r1.WFmesh, r1.brakeApply, BikePlay1.laps);
			if (GameObject.Find("Rival2")?.GetComponent<BikePlay2>() is BikePlay2 r2)
				Rival(r2, r2.WheelF, r2.WheelR, r2.WFmesh, r2.brakeApply, BikePlay2.laps);
			Console.WriteLine($"  race_mode {CoinAct.race_mode}, lap {Common.lap}, TimeLaps {Common.TimeLaps}, checkpoint {TriggerScript.checkpoint}, slip marks {Engine.objects.Count(o => o.name == "Slip(Clone)")}");
		}
		// Works on a snapshot. A key is printed the first time it appears and again only when its
		// value changes.
		foreach (var (key, value) in PlayerPrefs.stored.ToArray())
			if (!prefsSeen.TryGetValue(key, out int seen) || seen != value)
			{
				Console.WriteLine($"  PlayerPrefs {key} = {value}");
				prefsSeen[key] = value;
			}
	}

	/// <summary>
	/// BikePlay1 and BikePlay2 share no shown base type, so their fields are passed in one by one.
	/// </summary>
	static void Rival(Component rival, WheelCollider front, WheelCollider rear, Transform frontMesh, bool brakeApply, int laps) =>
		Console.WriteLine($"  {rival.name} at {rival.transform.position}, front wheel at {frontMesh.position}, steerAngle {front.steerAngle:0.#}, " +
			$"motorTorque {rear.motorTorque:0.#}, brakeTorque {rear.brakeTorque:0.#}, brakeApply {brakeApply}, laps {laps}");
}
