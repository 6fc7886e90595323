/*
 * Drives a motorbike around a loop of waypoints. Each frame, Update calls NavigateTowardsWaypoint
 * to get SteerInput and brakeApply. It then leans the body by slerping toward one of three helper
 * transforms, sets rear-wheel torque and engine pitch by speed band, and plays steer animations.
 * FixedUpdate tunes angular drag and adds righting or key-driven torques depending on which wheels
 * touch the ground. Awake reads level and sound settings from PlayerPrefs; Start then finds the
 * helper objects and waypoints that Update relies on. The static laps, CollNo, pointNo and
 * currentWaypoint are shared by every instance.
 */
using UnityEngine;

public class BikePlay1 : MonoBehaviour {

	public Transform CoM; 

	float CurSpeed;
	float MaxSpeed = 400f;
	float MinSpeed;
	int[] Gears = {15,30,60,120,240,350,400};
	int CurGear;
	float Torque = 40;
	float MaxTorque = 1000;
	float Freno =- 20; 

	public WheelCollider WheelF;
	public WheelCollider WheelR; 



	public Transform WFmesh;
	public Transform WRmesh;  
	
	
	public float SteerAngle;
	float RotVal1;
	float RotVal2; 
	
	Transform toCenter;
	public Transform toLeft;
	public Transform toRight;
	float SteerInput;
	public float CurrentSpeed;
	public bool brakeApply;
	public bool anim;
	public Transform man;

	public int level = 1;
	/// <summary>
	/// Set by GetWaypoints to the waypoint count; the waypoint named "point"+pointNo marks the end
	/// of the loop.
	/// </summary>
	public static int pointNo;
	public static int laps = 0;
	public static int CollNo;
	
	public AudioSource bikeSound;

	
	public void Start()
	{
		rigidbody.centerOfMass = CoM.localPosition;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		toCenter = GameObject.Find("center").transform;
		toLeft = GameObject.Find("left").transform;
		toRight = GameObject.Find("right").transform;
		// waypointContainer must be assigned before GetWaypoints runs, since that method reads it.
		waypointContainer = GameObject.Find("WayPointsContainer");
		GetWaypoints();
		bikeSound = audio;

	}

	/// <summary>
	/// Awake runs before Start, so level is fixed before any Update. For example, World 2 reads the
	/// key "Level2Selected". Knockout forces level 3, which gives the widest brake threshold in
	/// NavigateTowardsWaypoint.
	/// </summary>
	public void Awake()
	{
		int world = PlayerPrefs.GetInt("World");
		level = PlayerPrefs.GetInt("Level"+world+"Selected");
		if(PlayerPrefs.GetInt("Knockout") == 1)
		{
			level = 3;
		}
		// Both fields are static and would otherwise keep their values from an earlier scene load.
		currentWaypoint = 0;
		laps = 0;
		if(PlayerPrefs.GetInt("SoundOff") == 1)
		{
			audio.Stop();
		}
		else
		{
			audio.Play();
		}
			

		
	}
	
	public float lean = 0;
	public Quaternion origin;
	public Quaternion destination;
	public float speed = 0.01f; 
	  
	public void FixedUpdate()
	{

		// CurSpeed is set in Update as velocity times 3. Above 50, drag is 8 with the front wheel
		// grounded and 3 in the air; below 50, drag is left as it was.
		if(CurSpeed > 50 && WheelF.isGrounded )
		{
			rigidbody.angularDrag = 8f;
		}
		else if(CurSpeed > 50 && !WheelF.isGrounded)
		{
			rigidbody.angularDrag = 3f;
		} 
		
		if(WheelF.isGrounded && WheelR.isGrounded)
		{
			// On the ground but tilted more than 45 degrees from upright, device tilt rolls the
			// bike back; otherwise heavy drag damps the rotation.
			if(Vector3.Angle(Vector3.up, transform.up) > 45 && Input.acceleration.x != 0)
			{	
				rigidbody.AddRelativeTorque(Vector3.forward * 5000 * Input.acceleration.x );
			}
			else
			{
			
				rigidbody.angularDrag = 8;
			} 
			
			
		}
		else
		{
			// Vector3.left * -1500 equals Vector3.right * 1500, so W and S share one formula and
			// the sign of the Vertical axis picks the pitch direction. D and A likewise both give
			// a -150 roll torque along z, scaled by device tilt.
			if (Input.GetKey(KeyCode.W))
			{
				rigidbody.AddRelativeTorque(Vector3.right * 1500 * Input.GetAxis("Vertical"));
				
		    }
			if (Input.GetKey(KeyCode.S))
			{
				rigidbody.AddRelativeTorque(Vector3.left * -1500 * Input.GetAxis("Vertical"));
	        }
			if (Input.GetKey(KeyCode.D))
			{
				rigidbody.AddRelativeTorque(Vector3.back *  150 * Input.acceleration.x);
		    }
			if (Input.GetKey(KeyCode.A))
			{
				rigidbody.AddRelativeTorque(Vector3.forward * -150* Input.acceleration.x);
				
			}
		}			
		
	  }

	public void OnCollisionEnter(Collision collision) {
    	
		foreach (ContactPoint contact in collision.contacts)
		{
			// Hitting an object named "Mesh" stops the spin and cuts drive. While the race runs,
			// Update sets motorTorque again on the next frame.
			if(contact.otherCollider.name.Equals("Mesh"))
			{
				rigidbody.angularDrag = 0f;
				rigidbody.angularVelocity = Vector3.zero;
				WheelR.motorTorque = 0f; 
				rigidbody.centerOfMass = CoM.localPosition;
       		}
		}
	}
	
	public void Update()
	{
		if(MotoBike_01.start)
		{
		NavigateTowardsWaypoint();
		CurrentSpeed = rigidbody.velocity.magnitude;
		// lean is reset to 0 here and becomes deltaTime*4 below, so each frame the body turns only
		// a fraction of the way toward destination.
		origin = transform.rotation;
		toCenter.rotation = Quaternion.Euler (new Vector3(0, 0, 0));
		destination = toCenter.rotation;
		toLeft.rotation = Quaternion.Euler (new Vector3(0, 50, toLeft.rotation.eulerAngles.x));
		toRight.rotation = Quaternion.Euler (new Vector3(0, -50, toRight.rotation.eulerAngles.x));		
		lean =0;
		speed = 4f;   

		// Halves angular velocity every frame to damp spinning.
		rigidbody.angularVelocity = rigidbody.angularVelocity * 0.5f;
	    Vector3 turn = new Vector3();	
		if(SteerInput < -0.005f || Input.GetAxis("Horizontal") < -0.0015f)
		{
			// Yaw turns up to 15 degrees with the steer sign and roll up to 50 degrees against it;
			// e.g. SteerInput -0.5 gives -7.5 yaw and +25 roll.
			turn = new Vector3(0, transform.rotation.eulerAngles.y+15*SteerInput, 0-SteerInput*50); 
		toLeft.rotation = Quaternion.Euler (turn);
		destination = toLeft.rotation;
		
		}
		
		else if(SteerInput > 0.005f || Input.GetAxis("Horizontal") > 0.0015f)
		{
			// Same formula as the left branch; only the helper transform that stores the result
			// differs. With SteerInput 0.5 this gives yaw +7.5 and roll -25.
			turn = new Vector3(0, transform.rotation.eulerAngles.y+15*SteerInput, 0-SteerInput*50);
			
		toRight.rotation = Quaternion.Euler (turn);
		destination = toRight.rotation;
		}
		
		else
		{
		// No steering: keep the current heading with zero pitch and roll, so the bike straightens
		// up.
		toCenter.rotation = Quaternion.Euler (new Vector3(0, transform.rotation.eulerAngles.y, 0));
		destination = toCenter.rotation;
		}
		
		// At 60 fps lean is about 0.067, so the Slerp covers roughly 7% of the remaining angle
		// each frame.
		lean += Time.deltaTime * speed;
		
		
			transform.rotation = Quaternion.Slerp (origin, destination, lean);
			
		
		CurSpeed = rigidbody.velocity.magnitude * 3f;  

		
		// Below 800 rpm the checks run top to bottom and the last band passed wins. At CurSpeed 35
		// the bands above 0, 15 and 30 apply, leaving pitch 1+(35-30)*2/15 ≈ 1.67. Each band
		// restarts pitch near 1, like a gear change. At 800 rpm or more, drive torque is 0, which
		// caps speed.
		if(WheelR.rpm < 800)
		{
			if(CurSpeed > 0)
			{
				CurGear = 1;
				WheelR.motorTorque = 75;
				bikeSound.pitch = 1+CurSpeed*2/15;
			}
			if(CurSpeed > 15)
			{
				CurGear = 2;
				WheelR.motorTorque = 75;
				bikeSound.pitch = 1+(CurSpeed-15)*2/15;
			}
			if(CurSpeed > 30)
			{
				CurGear = 3;
				WheelR.motorTorque = 75;
				bikeSound.pitch = 1+(CurSpeed-30)*2/15;
			}
			if(CurSpeed > 40)
			{
				CurGear = 4;
				WheelR.motorTorque = 75;
				bikeSound.pitch = 1+(CurSpeed-40)*2/15;
			}
			if(CurSpeed > 60)
			{
				CurGear = 4;
				WheelR.motorTorque = 75;
				bikeSound.pitch = 1+(CurSpeed-60)*2/20;
			}
			
   
		}
		else 
        WheelR.motorTorque =0f;  
		
		// Braking overrides the drive torque with reverse torque while the rear wheel still turns
		// faster than 15 rpm.
		if(brakeApply && WheelR.rpm > 15)
			WheelR.motorTorque =-50f;  
		
		if(CoinAct.race_mode.Equals("GameOver") || CoinAct.race_mode.Equals("LevelComplete") ||
			(PlayerPrefs.GetInt("Knockout") == 1 && laps >= 3))
			WheelR.brakeTorque =200f;
		
		
		     

		// SteerInput lies in -1..1, so the front wheel turns at most 30 degrees either way.
		WheelF.steerAngle = 30 * SteerInput;		
		
		// SteerInput*10 > 0.4 means |SteerInput| > 0.04. The anim flag starts a turn clip only
		// once, and returning inside the band plays Idle and clears the flag. A value of exactly
		// ±0.04 matches no branch.
		if(SteerInput*10 > 0.4f && !anim)
        {
        	anim = true;
            animation.Play("SteerRight");
            man.animation.Play("TurnRight");
        }
        else if(SteerInput*10 < -0.4f && !anim)
        {       
        	anim = true;
            animation.Play("SteerLeft");
            man.animation.Play("TurnLeft");
        }
        else if(SteerInput*10 > -0.4f && SteerInput*10 < 0.4f )
		{
			anim = false;
			 animation.Play("Idle");
            man.animation.Play("Idle");
		}
		}
	}
			
	
	
	GameObject waypointContainer;
	Transform[] waypoints;
	static public int currentWaypoint;
 
 
	public void GetWaypoints()
	{		
		// The result includes the container's own transform, hence the size of Length-1 and the
		// skip below; the rest keep hierarchy order. For example, 6 transforms give 5 waypoints
		// and pointNo 5.
		Component[] children = waypointContainer.GetComponentsInChildren(typeof(Transform));
		waypoints = new Transform[children.Length-1];
		int count = 0;
		pointNo = children.Length -1;
		foreach (Transform t in children)
		{
			if(t != waypointContainer.transform)
			{
				waypoints[count] = t;
				count++;
			}
		}		
	} 
	
	
		public void NavigateTowardsWaypoint()
	{
		// The target is moved to the bike's own height, so only the horizontal offset counts.
		// x/magnitude is the sine of the bearing to the target: positive to the right, in the
		// range -1..1.
		Vector3 localTarget = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
		// Brake when the target is off-axis by more than about 8.6 degrees (level 1, sine 0.15),
		// 17.5 degrees (level 2, sine 0.30) or 26.7 degrees (otherwise, sine 0.45).
		if(level == 1)
		{
		if((((localTarget.x/localTarget.magnitude)*100) >= 15) || (((localTarget.x/localTarget.magnitude)*100) <= -15) )
			brakeApply = true;
		else
			brakeApply = false;
		}
		else if(level ==2)
		{
		if((((localTarget.x/localTarget.magnitude)*100) >= 30) || (((localTarget.x/localTarget.magnitude)*100) <= -30) )
			brakeApply = true;
		else
			brakeApply = false;
		}
		else 
		{
		if((((localTarget.x/localTarget.magnitude)*100) >= 45) || (((localTarget.x/localTarget.magnitude)*100) <= -45) )
			brakeApply = true;
		else
			brakeApply = false;
		}
		 
		
		SteerInput = localTarget.x/localTarget.magnitude;
		
		// Within 2 units, move to the next waypoint, wrapping to index 0 after the one named
		// "point"+pointNo.
		if(localTarget.magnitude < 2)
		{
			if(waypoints[currentWaypoint].name.Equals("point"+pointNo))
				currentWaypoint=0;
			else
			currentWaypoint ++;
		}
	}
	
	/// <summary>
	/// laps and CollNo are static, so hits by any instance add to the same counters.
	/// </summary>
	public void OnTriggerEnter(Collider collider)
	{
		if(collider.name.Equals("finishLine"))
			laps ++;
		if(collider.name.Equals("ring"))
			CollNo ++;
	}
	
}
