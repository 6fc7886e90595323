using UnityEngine;

[System.Serializable]
public class MotoBike_01 : MonoBehaviour {
	public Transform CoM; 
	
	// Car Specs.
	private float CurSpeed = 0.0f;
	private float MaxSpeed = 400.0f;
	private float MinSpeed = 0.0f;
	private int[] Gears = new int[]{ 15, 30, 60, 120, 240, 350, 400};
	private int CurGear = 0;
	private float Torque = 40;
	private float MaxTorque = 1000;
	private float Freno = -20;

	public WheelCollider WheelF;
	public WheelCollider WheelR;
	public Transform WFmesh; // Front Wheel
	public Transform WRmesh; // Rear Wheel
	public float SteerAngle = 0.7f;
	private float RotVal1 = 0.0f;
	private float RotVal2 = 0.0f;
	Transform toCenter;
	public Transform toLeft;
	public Transform toRight; 
	
	private float SteerInput;
	public float lean;
	public Quaternion origin;
	public Quaternion destination;
	public float speed=0.01f; 
	public bool anim = true;
	public Transform man;  //gets character transform
	public Transform opponent;
	
	//touch area for braking
	Rect BrakeRect;
	//Gets waypoints
	public int pointNo;
	public static int currentWaypoint = 0; //the node following which ai has to follow
	GameObject waypointContainer; ////waypoints container for ai
	Transform[] waypoints; //waypoint container for ai
	
	#region bike_fall
	public GameObject Ragdoll;
	public float preVelocityMag = 0;
	public MotoBike_01 playerScript;
	public SmoothFollow cameraScript;
	public GameObject mainCamera;
	#endregion

	#region sound variables
	public AudioSource bikeSound;
	public AudioClip bikerFallSound;
	#endregion


	#region initialize module variables
	public static bool start = false;
	public GUIText text;
	public static float time;
	#endregion


	public GUIText timeText;
	public int level;
	public static int count;
	public static string timeStr; //stores race time.
	public GameObject Smoke;
	public void Start () {
		
		#region instantiate ragdoll object
		// Replaces the prefab reference with a scene instance, kept hidden until crashBike places
		// and enables it.
		Ragdoll = (GameObject)Instantiate(Ragdoll);
		Ragdoll.SetActive(false);
		#endregion
		
		// Center of mass follows the CoM child's local position. OnCollisionEnter applies it again
		// after a barrier hit.
		rigidbody.centerOfMass = CoM.localPosition;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		toCenter = GameObject.Find("center").transform;
		toLeft = GameObject.Find("left").transform;
		toRight = GameObject.Find("right").transform;
		
		// A square of screen width from the top-left, in GUI coordinates. Touches are flipped to
		// match it before the Contains test.
		BrakeRect = new Rect(0,0,Screen.width,Screen.width);
		timeText.active = false;
		
		waypointContainer = GameObject.Find("WayPointsContainer"); //ai
		GetWaypoints(); //ai

		cameraScript = (SmoothFollow)mainCamera.transform.GetComponent("SmoothFollow");
		playerScript = transform.GetComponent("MotoBike_01") as MotoBike_01;
		
		text.fontSize = (int)(Screen.height * 0.3f); //setting font size
		text.text = "";
		
		// GUIText x is a viewport fraction, so this works out to 0.5, the screen centre.
		float xPos = (float)( Screen.width*0.5), width = Screen.width;
		Vector3 v = text.transform.position;
		v.x = xPos / width;
		text.transform.position = v;
		
		timeText.fontSize = (int)(Screen.height * 0.1f);
		timeText.text = "";
		
		
		// The "Knockout" pref picks the mode. 0 keeps only the first opponent, 2 (time trial)
		// disables all, and any other value leaves all active.
		level = PlayerPrefs.GetInt("Knockout");
		if(level == 0){//for race mode
			//deactivate all opponents other than the first one
			for (int i=1; i<opponent.GetChildCount(); i++)
				opponent.GetChild(i).active=false;
		}else if(level == 2){//for time trial there are no opponents
			//deactivate all opponents 
			for (int i=0; i<opponent.GetChildCount(); i++)
				opponent.GetChild(i).active=false;
		}
	}
	
	
	/// <summary>
	/// Awake runs before Start, so the countdown clock starts here. Time sits one second behind, so
	/// StartGame's first number shown is 1 rather than 0.
	/// </summary>
	public void Awake() {//to incorporate count-down before the race start
		//for time delay
		time = Time.time-1;
		start = false;
		
		// Reuses this object's own AudioSource for engine and turbo pitch, so every pitch write
		// below changes the same sound.
		bikeSound=audio; //for using single sound category
		Smoke.active = false;
		
	}
	
	
	public void FixedUpdate (){
		if( CurSpeed > 50 && WheelF.isGrounded )
			rigidbody.angularDrag = 8.0f;
		else if( CurSpeed > 50 && !WheelF.isGrounded ){
			new WaitForSeconds(1.5f);
			rigidbody.angularDrag = 3.0f;
		}
		
		// With both wheels down and the bike tilted more than 45 degrees from up, phone tilt rolls
		// it back upright. Otherwise spin is damped.
		if (WheelF.isGrounded && WheelR.isGrounded){
			//rider is levelling the bike in the backflipL gameobject bends controls
			if (Vector3.Angle(Vector3.up, transform.up) > 45 && Input.acceleration.x != 0) {
				rigidbody.AddRelativeTorque((Vector3.forward *5000.0f)*Input.acceleration.x);
			} else {
				rigidbody.angularDrag = 8.0f;
			}
		} else {
			// The flip and air-turn torques apply only while a wheel is off the ground. Each is
			// scaled by an axis value, so a held key with zero axis does nothing.
			if (Input.GetKey("w")){ //back-flip
				rigidbody.AddRelativeTorque((Vector3.right* 1500.0f) *Input.GetAxis("Vertical"));
			}
			
			if (Input.GetKey("s")) {//front-flip
				rigidbody.AddRelativeTorque((Vector3.left * -1500.0f)*Input.GetAxis("Vertical"));
			}
			
			if (Input.GetKey("d")) { //for left turn in jump
				rigidbody.AddRelativeTorque((Vector3.back * 150.0f)*Input.acceleration.x);
			}
			
			if (Input.GetKey("a")) {//for right turn in jump
				rigidbody.AddRelativeTorque((Vector3.forward * -150.0f)*Input.acceleration.x);
			}
		}
	}
	
	
	#region crash module
	public void OnCollisionEnter (Collision collision) {
		//if collider collides with a barrier ( mesh) and making some twisting behavior like rigibody is fast spinning.
		//We will kill the spinning behavior by regular measure.
		foreach( ContactPoint contact in collision.contacts ) {
			// Hitting a collider named "Mesh" kills spin and drive and restores the center of
			// mass.
			if( contact.otherCollider.name.Equals("Mesh") ) {
				rigidbody.angularDrag = 0.0f; 
				rigidbody.angularVelocity = Vector3.zero;
				WheelR.motorTorque = 0;
				rigidbody.centerOfMass = CoM.localPosition;
			}
		}
	}
	#endregion
	
	
	
	public void Update(){
		
		#region Control with mobileInput and multitouch
		if (start==true) {
			// ai module will check and handle ai behavior in competition(in race mode, t_trial) and display race order
			NavigateTowardsWaypoint(); //from move
			
			if(Application.isEditor)//this line is for using editor input
				SteerInput = Input.GetAxis("Horizontal");//this line is for using editor input it will only tilt left and right anything else will be stay flat towards gravity 
			else//to use mobile input
				SteerInput = Input.acceleration.x;//this tilt with angle depends on phone tilt ,like -0.1 left tilt 0.1 right titl
			
			// Lean starts from the current rotation every frame. Destination defaults to level and
			// is replaced below when input passes the dead zone.
			origin = transform.rotation;
			//when there is no input if-else_if block sets it to zero rotation again the bike and animate it 
			toCenter.rotation =  Quaternion.Euler(new Vector3(0, 0, 0)); 
			destination = toCenter.rotation;
			
			//these rotations are actually to keep the bike not in zero angle stuff. but yeah the angle part sucks
			//the 50 degree turn is good though. actually its not specifically 50 degree 
			toLeft.rotation = Quaternion.Euler(new Vector3(0, 50, toLeft.rotation.eulerAngles.x));
			toRight.rotation = Quaternion.Euler(new Vector3(0, -50, toRight.rotation.eulerAngles.x));
			
			// Lean restarts at 0 every frame, so the slerp factor is speed*deltaTime. At 60 fps
			// that is 4/60 ≈ 0.067, an easing approach rather than a finished tween.
			lean  = 0; //progress of the lean tween 
			speed= 4.0f; // rate of the lean tween
			// Halving angular velocity every frame keeps physics spin from fighting the lean.
			rigidbody.angularVelocity = rigidbody.angularVelocity*0.5f;
			
			
			#region input setup to control mesh rotation
			Vector3 turn = new Vector3(); //this declaration is to prevent object null warning
			#region bike control with keyboard input & multitouch
			// The 0.015 dead zone ignores small tilt noise. With SteerInput 0.5, yaw gains 5
			// degrees and roll becomes -15.
			if (Input.GetAxis("Horizontal") < -0.015f || Input.acceleration.x < -0.015f) //mesh will turn and look left untill the flick goes zero. 
					
			{ 
				turn = new Vector3( 0, transform.rotation.eulerAngles.y + 10 * SteerInput, 0-SteerInput*30);
				toLeft.rotation =  Quaternion.Euler( turn );
				destination = toLeft.rotation;
			}
			else if (Input.GetAxis("Horizontal") > 0.015f || Input.acceleration.x > 0.015f)
			{//to turn right
				turn = new Vector3( 0, transform.rotation.eulerAngles.y + 10 * SteerInput, 0-SteerInput*30);
				toRight.rotation =  Quaternion.Euler( turn );
				destination = toRight.rotation;
			}
			else { //head back to center
				toCenter.rotation =  Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0)); 
				destination = toCenter.rotation;
			}
			#endregion
			
			
			
			lean += speed * Time.deltaTime; // it is a tweening value 
			transform.rotation = Quaternion.Slerp(origin, destination, lean);
			#endregion
			
			//I added a little speed multiplication as a result of in game experience. Its really hard to gain speed without this boost.
			CurSpeed = rigidbody.velocity.magnitude*3;
			
			//this code is responsible for the behaviour of acceleration.
			if (WheelR.rpm < 800)
			{
				// The checks are not exclusive, so the highest band passed wins. Pitch restarts in
				// each band, e.g. CurSpeed 20 gives gear 2 and pitch 1 + 5*2/15 ≈ 1.67.
				if (CurSpeed > 0)
				{
					CurGear = 1;
					WheelR.motorTorque = 75; 
					bikeSound.pitch = 1+ CurSpeed*2/15;
				}
				if (CurSpeed > 15)
				{
					CurGear = 2;
					WheelR.motorTorque = 75; 
					bikeSound.pitch = 1+ (CurSpeed-15)*2/15;
				}
				if (CurSpeed > 30)
				{
					CurGear = 3;
					WheelR.motorTorque = 75; 
					bikeSound.pitch = 1+ (CurSpeed-30)*2/15;
				}
				if (CurSpeed > 40)
				{
					CurGear = 4;
					WheelR.motorTorque = 75;
					bikeSound.pitch = 1+ (CurSpeed-40)*2/15; 
				}
				if (CurSpeed > 60)
				{
					CurGear = 4;
					WheelR.motorTorque = 75;
					bikeSound.pitch = 1+ (CurSpeed-60)*2/20; 
				}
			}
			else
				WheelR.motorTorque = 0;
			#region applying breaks
			// Order matters: later torque writes win. Space overrides "w", and the touch brake or
			// booster below override both.
			if (Input.GetKey("w"))
			{
				WheelR.motorTorque = 50;
				bikeSound.pitch = 3; //turbo sound
			}
			if (Input.GetKey(KeyCode.Space))
				WheelR.motorTorque = -100;
			
			//break control when race end
			if(CoinAct.race_mode.Equals("GameOver") || CoinAct.race_mode.Equals("LevelComplete"))
				WheelR.brakeTorque = 200;
			
			#region control with multitouch
			foreach(Touch t in Input.touches){
				//for holding down a finger.
				if(t.phase!=TouchPhase.Canceled && t.phase!=TouchPhase.Ended){
					Vector2 TouchPos = new Vector2(t.position.x,Screen.height-t.position.y);
					//braking the bike
					if(BrakeRect.Contains(TouchPos) && WheelR.rpm>50)
						WheelR.motorTorque= -100;// apply brake
					//turbo boost on bike
					if(CoinAct.BoosterRect.Contains(TouchPos)) {
						// The booster works only after the countdown text is hidden.
						if(!text.active){
							WheelR.motorTorque = 120;
							Smoke.active = true;
							bikeSound.pitch = 3;//turbo sound
						}
					}else Smoke.active = false;
				}else Smoke.active = false;
			}
			#endregion
			
			#endregion
			
			// This uses the SteerAngle chosen on the previous frame, since the speed ladder runs
			// after. At CurSpeed 40 that is 12, so at most 6 degrees.
			if (Application.platform == RuntimePlatform.WP8Player)
				WheelF.steerAngle = 0.5f*SteerAngle * Input.acceleration.x; 
			else
				WheelF.steerAngle = 0.5f*SteerAngle * Input.GetAxis("Horizontal");
			
			//handles the steering angle depending on speed
			if(CurSpeed > 30)
				SteerAngle = 12;
			if(CurSpeed > 60)
				SteerAngle = 8;
			if(CurSpeed > 100)
				SteerAngle = 6;
			if(CurSpeed > 150)
				SteerAngle = 4;
			// At exactly 30, no branch matches and the previous angle stays.
			if(CurSpeed < 30) 
				SteerAngle = 30;
			
			
			
			//the actual animation control (turn right left)
			if (Input.GetAxis("Horizontal") > 0.2f && anim == false)
			{ 
				animation.Play("SteerRight");
				man.animation.Play("TurnRight");
				anim = true;
				
			} else if (Input.GetAxis("Horizontal") < -0.2f && anim == false)
			{ 
				anim = true;
				animation.Play("SteerLeft");
				man.animation.Play("TurnLeft");	
				
			} else if (Input.GetAxis("Horizontal") < 0.2f && Input.GetAxis("Horizontal") > -0.2f)
			{ 
				anim = false;
				animation.Play("Idle");
				man.animation.Play("Idle");
			}
			
			// Wheel rpm / 60 * 360 gives degrees per second, e.g. 120 rpm turns the mesh 720
			// degrees a second.
			WRmesh.Rotate(WheelR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
			WFmesh.Rotate(WheelF.rpm/ 60 * 360 * Time.deltaTime , 0, 0);
			
			// A speed loss above 8 between two frames counts as a crash.
			if((preVelocityMag - rigidbody.velocity.magnitude) > 8) {
				crashBike();
			}
			preVelocityMag = rigidbody.velocity.magnitude;
			#region race time count down after count downs and crash show
			// Time was set to Go + 4, so this fires one second after "Go!".
			if (Time.time - time >= -3) {
				text.active = false; //"3,2,1,GO!" after this it will dissapear
				if (level == 2 )
					timeText.active = true; //time count for time trial
			}
			#endregion
			
			#region time trail time count down
			if(level == 2){
				if (time - Time.time > 0) {// for time trial we're showing time in count-down style.
					// Remaining time 75.34 shows as 1:15:3. The last field is tenths, and fields
					// are not zero-padded.
					int min = (int)((time - Time.time)/60);
					int sec = (int)((time - Time.time)%60);
					int ms = (int)((time - Time.time)*10%10);    
					timeText.text = string.Format("{0}:{1}:{2}", min, sec, ms);	
					timeStr = string.Format("{0}:{1}:{2}", min, sec, ms);    
					//now aligning at center
					float xPos = (float)(Screen.width*0.5 - timeText.GetScreenRect().width*0.5), width = Screen.width;
					Vector3 v = timeText.transform.position;
					v.x = xPos / width;
					timeText.transform.position = v;
				}else {
					// The time trial ends when the clock reaches zero. TriggerScript pushes time
					// forward at each finish line.
					CoinAct.race_mode = "GameOver";
					
				}
			}
			#endregion
			
		//if start was false. Call the function
		} else StartGame();
		#endregion
		
	}
	
	
	
	//Get waypoints for ai bike  //from ai//
	public virtual  void GetWaypoints (){
		
		Component[] allGameObj = waypointContainer.GetComponentsInChildren(typeof(Transform));
		// GetComponentsInChildren includes the container itself, hence one slot less.
		pointNo = allGameObj.Length-1; //-1 since one of the gameobjects is the parent gameobject for the children
		waypoints = new Transform[allGameObj.Length-1]; //make room in the array for children
		count = 0;
		foreach (Transform gameObj in allGameObj) {
			if(gameObj!=waypointContainer.transform){ //we don't want the parent object in our array
				waypoints[count] = gameObj; //put children in array
				count++;
			}
		}
	}
	
	/*Get the position of the next WP is */ //ai
	public virtual  void NavigateTowardsWaypoint (){
		
		Component[] allGameObj = waypointContainer.GetComponentsInChildren(typeof(Transform));
		foreach (Transform gameObj in allGameObj) {
			//find all the gameobjects/waypoints in the scene
			if(gameObj!=waypointContainer.transform){ //we don't want the parent object in our array
				// Picks the first waypoint within 10 units, skipping one at exactly zero distance.
				// CurrentWaypoint is static, so every bike writes the same value.
				if(( Vector3.Distance (gameObj.position, transform.position)) < 10 && (Vector3.Distance (gameObj.position, transform.position)!=0)){ //found a point 
					string newName = gameObj.name;
					// Waypoint names must have only digits after the fifth character, or
					// Int32.Parse throws FormatException.
					string s = newName.Substring(5); //only point number can kept as int type
					currentWaypoint = System.Int32.Parse(s);
					break;
				}
			}
		}
	}
	
	/* Car crash */
	public virtual  void crashBike(){
		CoinAct.race_mode = "GameOver";
		Ragdoll.SetActive(true); //making the stuff live
		
		Ragdoll.transform.position = man.transform.position;
		Ragdoll.transform.rotation = man.transform.rotation;
		
		audio.pitch = 1; //resetting to normal sound pitch.if not R.I.P for sound engine
		if(PlayerPrefs.GetInt("SoundOff")==0)
			audio.PlayOneShot(bikerFallSound); //play falling sound
		// Both vectors are zero, so ragdoll parts start at rest.
		Vector3 velY = new Vector3();
		Vector3 rotY = new Vector3();
		
		#region ragdoll assign with rigidbodies to make the ragdolls do some movements
		//set up every rigidbody part of the ragdoll
		Component[] parts = Ragdoll.GetComponentsInChildren(typeof(Rigidbody));
		foreach(Rigidbody b in parts) {
			b.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			b.velocity = velY*0.5f;
			b.angularVelocity = rotY*0.5f;
			
			b.interpolation = RigidbodyInterpolation.Interpolate;
		}
		
		
		//detach from camera and do the ragdoll follow the cam
		mainCamera.transform.parent = null;
		cameraScript.target = Ragdoll.transform; //now make it follow
		cameraScript.height = 5;
		cameraScript.distance = 5;
		
		//make it fall complying with the gravity
		rigidbody.velocity = new Vector3(10, 10, CurSpeed*0.3F);
		
		//changing center of mass for proper movement
		rigidbody.centerOfMass = new Vector3(0, 2, 0);
		transform.rigidbody.mass = 10;
		
		//propeling the bile with a farword force
		transform.rigidbody.AddForce(new Vector3(90 ,2, 2));
		
		// Removes this control script after the frame, so Update stops steering the crashed bike.
		Destroy(playerScript);//make sure the control script is not running 

		man.gameObject.SetActive(false); //make the man dissapear when throwing ragdoll object

		#endregion
	}
	
	
	/* Count down before the race starts */
	public virtual  void StartGame () {//for starting game with 4 seconds delay
		
		// Shows 1, 2, 3 while the elapsed count is under 4.
		if(Time.time - time<4){// instead of race_mode I introduced start variable.now game will start by counting down with a longer delay (4s)
			text.text = "" + (int)(Time.time - time);
			
			//now we align the text at the center of the screen
			float xPos = (float)(Screen.width*0.5 - text.GetScreenRect().width*0.5), width = Screen.width;
			Vector3 v = text.transform.position;
			v.x = xPos / width;
			text.transform.position = v;
			
		} else if(Time.time - time >= 4f){
			
			//display "go" to start race
			text.text = "Go!";
			//again aligning at the center
			
			float xPos = (float)(Screen.width*0.5 - text.GetScreenRect().width*0.5), width = Screen.width;
			Vector3 v = text.transform.position;
			v.x = xPos / width;
			text.transform.position = v;
			//start our race
			start = true;
			// From here on, time marks the end of the race clock, not the countdown start.
			time = Time.time + 4;
		}
	}
	#region alternative to get fontsize
	public virtual int GetFontSize(int Ratio) {
		// Font size scales with the smaller screen side, e.g. 480 / 10 = 48.
		return (int)Mathf.Min(Screen.width, Screen.height) / Ratio;
	}
	#endregion

}
