using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour {
	
	public WheelCollider CorrespondingCollider; //for getting information about the wheel
	
	public GameObject SlipPrefab; //resource prefab attached with sliping system
	
	private float RotationValue = 0.0f; //current spin angle of the wheel mesh
	
	public virtual  void Update (){
		RaycastHit Hit = new RaycastHit();
		//Find the center of the wheel collider and work out the Vector down towards the road
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// The ray reaches suspension travel plus radius, the farthest the tyre can touch ground.
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out Hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius) )
		{
			//fix it on the point closer to the ground since unity wheelcollider isn't a real wheel.
			//it is as simple as a puck hit stick. Objects like bike and car lay on top of it just like a stick
			transform.position = Hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		else
		{
			//no ground hit: place the wheel at full suspension extension
			transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}
		
		// RotationValue spins the mesh about its axle, and steerAngle turns it left or right.
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler( RotationValue, CorrespondingCollider.steerAngle, 0.0f );
		// Rpm times 6 gives degrees per second.
		RotationValue += CorrespondingCollider.rpm * (360.0f / 60.0f) * Time.deltaTime;
		//This concludes rotation stuffs like 45deg 86deg direction stuffs
		
		//for detecting sliding through sliding prefab it checks
		WheelHit CorrespondingGroundHit;
		CorrespondingCollider.GetGroundHit( out CorrespondingGroundHit );

		// While slip stays above 2, a new prefab instance is made every frame.
		if( Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > 2.0f && SlipPrefab )//if slip is bigger that 2 instantiate slipping prefab
			Instantiate( SlipPrefab, CorrespondingGroundHit.point,  Quaternion.identity );
	}
}
