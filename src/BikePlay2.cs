/*
 * Steers a motorbike along a waypoint loop. Update gets steering and braking from
 * NavigateTowardsWaypoint, leans the body toward a left, right or center helper rotation, picks
 * rear-wheel torque and engine pitch from the speed band, and switches steer animations.
 * FixedUpdate changes angular drag and applies righting or key-driven torques depending on wheel
 * contact. Awake loads level and sound choices from PlayerPrefs before Start finds the helpers and
 * waypoints, so the order Awake, Start, Update matters. The static counters laps, CollNo, pointNo
 * and currentWaypoint are shared by all instances.
 */
using UnityEngine;

public class BikePlay2 : MonoBehaviour {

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
	public static int pointNo;
	/// <summary>
	/// Reset in Awake and raised when a finishLine trigger is entered; in knockout mode, 3 laps
	/// apply the rear brake.
	/// </summary>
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
		// GetWaypoints reads waypointContainer, so the lookup must come first.
		waypointContainer = GameObject.Find("WayPointsContainer");
		bikeSound = audio;
		GetWaypoints();
		
	}
	
	/// <summary>
	/// The level key is built from the stored world number, for example "Level1Selected" for world
	/// 1. Knockout overrides it with 3.
	/// </summary>
	public void Awake()
	{
		int world = PlayerPrefs.GetInt("World");
		level = PlayerPrefs.GetInt("Level"+world+"Selected");
		if(PlayerPrefs.GetInt("Knockout") == 1)
		{
			level = 3;
		}
		// Static fields outlive the scene, so they are cleared for each new race.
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

		// CurSpeed comes from Update as velocity times 3. Above 50 it selects drag 8 on the ground
		// or 3 airborne; lower speeds keep the previous drag.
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
			// Tilted over 45 degrees with both wheels down, device tilt x rolls the bike upright;
			// otherwise drag 8 damps the rotation.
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
			// W and S produce the same pitch vector (left*-1500 equals right*1500), so the sign of
			// the Vertical axis sets the direction. D and A both give a -150 z torque scaled by
			// accelerometer x.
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
			// Contact with an object named "Mesh" zeroes angular velocity and drive torque and
			// reapplies the centre of mass.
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
		// origin is this frame's rotation; lean restarts at 0 so the Slerp below moves only part
		// way each frame.
		origin = transform.rotation;
		toCenter.rotation = Quaternion.Euler (new Vector3(0, 0, 0));
		destination = toCenter.rotation;
		toLeft.rotation = Quaternion.Euler (new Vector3(0, 50, toLeft.rotation.eulerAngles.x));
		toRight.rotation = Quaternion.Euler (new Vector3(0, -50, toRight.rotation.eulerAngles.x));		
		lean =0;
		speed = 4f;   
		
		// Halving angular velocity each frame damps spin.
		rigidbody.angularVelocity = rigidbody.angularVelocity * 0.5f;
	    Vector3 turn = new Vector3();	
		if(SteerInput < -0.005f || Input.GetAxis("Horizontal") < -0.0015f)
		{
			// Yaw shifts 15 degrees per unit of SteerInput and roll goes 50 degrees against it;
			// for example, SteerInput -0.4 gives yaw -6 and roll +20.
			turn = new Vector3(0, transform.rotation.eulerAngles.y+15*SteerInput, 0-SteerInput*50); 
		toLeft.rotation = Quaternion.Euler (turn);
		destination = toLeft.rotation;
		
		}
		
		else if(SteerInput > 0.005f || Input.GetAxis("Horizontal") > 0.0015f)
		{
			turn = new Vector3(0, transform.rotation.eulerAngles.y+15*SteerInput, 0-SteerInput*50);
			
		toRight.rotation = Quaternion.Euler (turn);
		destination = toRight.rotation;
		}
		
		else
		{
		// Keeps the current heading with zero pitch and roll, so the body straightens up.
		toCenter.rotation = Quaternion.Euler (new Vector3(0, transform.rotation.eulerAngles.y, 0));
		destination = toCenter.rotation;
		}
		
		// At 50 fps lean is 0.08, so the body closes 8% of the gap to destination per frame.
		lean += Time.deltaTime * speed;
		
		
			transform.rotation = Quaternion.Slerp (origin, destination, lean);
			
		
		CurSpeed = rigidbody.velocity.magnitude * 3f;  
		
		
		// Under 700 rpm the checks run top to bottom and the highest band passed sets pitch. At
		// CurSpeed 50, the band above 40 gives 1+(50-40)*2/15 ≈ 2.33. Each band restarts near
		// pitch 1. At 700 rpm or more, drive torque is 0.
		if(WheelR.rpm < 700)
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
		
		// While braking, reverse torque replaces drive torque until the rear wheel slows to 15
		// rpm.
		if(brakeApply && WheelR.rpm > 15)
			WheelR.motorTorque =-50f;  
		
		if(CoinAct.race_mode.Equals("GameOver") || CoinAct.race_mode.Equals("LevelComplete") ||
			(PlayerPrefs.GetInt("Knockout") == 1 && laps >= 3))
			WheelR.brakeTorque =200f;
		
		
		
		
		// With SteerInput in -1..1, the front wheel turns at most 30 degrees.
		WheelF.steerAngle = 30 * SteerInput;		
		
		// The threshold means |SteerInput| above 0.04. The anim flag plays a turn clip once, until
		// SteerInput returns inside ±0.04, where Idle plays and the flag clears.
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
		// The returned array includes the container itself, so the waypoint array is one shorter
		// and the container is skipped. For example, 9 transforms give 8 waypoints and pointNo 8.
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
		// Flattening the target to the bike's height leaves a horizontal offset; x/magnitude is
		// the sine of the bearing, negative to the left.
		Vector3 localTarget = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
		// Braking starts past about 8.6, 17.5 or 26.7 degrees off-axis for level 1, level 2 and
		// any other level respectively.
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
		
		// Within 2 units the next waypoint is taken, wrapping to 0 after the one named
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
	/// laps and CollNo are static, so every instance adds to the same totals.
	/// </summary>
	public void OnTriggerEnter(Collider collider)
	{
		if(collider.name.Equals("finishLine"))
			laps ++;
		if(collider.name.Equals("ring"))
			CollNo ++;
	}
	
}
