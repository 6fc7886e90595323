/*
 * Drives a two-wheel vehicle each frame: Update derives speed, drag and engine RPM from the rear
 * wheel and current gear, lets ShiftGears pick a gear, then sets engine pitch, body lean, rear
 * torque and speed-dependent steering. GearRatio needs at least one entry and CurrentGear must
 * index it, because GearRatio[CurrentGear] is read before any shift.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour {
	public WheelCollider FrontWheel;
	public WheelCollider BackWheel;
	public float[] GearRatio;
	public int CurrentGear = 0;
	
	private float CurSpeed = 0;
	private int SteerAngle = 0;
	
	public float EngineTorque = 380;
	public float MaxEngineRPM = 3000;
	public float MinEngineRPM = 1000;
	private float EngineRPM = 0;
	
	public virtual void  Start (){
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y  =  0;
		rigidbody.centerOfMass = centerOfMass;
	}
	
	public virtual void  Update (){
		CurSpeed = rigidbody.velocity.magnitude*3;
		rigidbody.drag = rigidbody.velocity.magnitude/250;
		EngineRPM = BackWheel.rpm * GearRatio[CurrentGear];
		
		ShiftGears();
		
		// Pitch rises from 1 with the RPM share of the maximum and is capped at 2; 1500 of 3000
		// RPM gives 1.5.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM)+1.0f;
		if(audio.pitch>2.0f) audio.pitch = 2.0f;
		
		
		float rota = transform.rotation.eulerAngles.z;
		float lean =  Mathf.LerpAngle(rota, -FrontWheel.steerAngle*2, 5*Time.deltaTime);
		Quaternion q = transform.rotation;
		Vector3 euler = q.eulerAngles;
		euler.z  = lean;
		q.eulerAngles = euler;
		transform.rotation = q;
		
		BackWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
		FrontWheel.steerAngle = SteerAngle * Input.GetAxis("Horizontal");
		
		if(CurSpeed > 30)
			SteerAngle = 7;
		if(CurSpeed > 60)
			SteerAngle = 4;
		if(CurSpeed > 100)
			SteerAngle = 2;
		if(CurSpeed > 150)
			SteerAngle = 1;
		if(CurSpeed < 30)
			SteerAngle = 10;
	}
	//a function that controls the shift gear. according to the available ratio it follows the behavior
	
	
	public virtual void  ShiftGears (){
		int AppropriateGear;
		// Over the limit, the first gear from lowest upward that keeps RPM below the maximum wins;
		// if none does, the gear stays.
		if (EngineRPM >= MaxEngineRPM) {
			AppropriateGear = CurrentGear;
			
			for (int i = 0; i < GearRatio.Length; i ++ ) {
				if (BackWheel.rpm * GearRatio[i] < MaxEngineRPM) {
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if (EngineRPM <= MinEngineRPM) {
			AppropriateGear = CurrentGear;
			
			// Descending scan, so the highest gear still above the minimum wins.
			for (int j = GearRatio.Length-1; j >= 0; j -- ) {
				if (BackWheel.rpm * GearRatio[j] > MinEngineRPM) {
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}
}
