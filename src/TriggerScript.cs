using UnityEngine;

[System.Serializable]
public class TriggerScript : MonoBehaviour {
	public static int checkpoint = 0;
	public int inc;
	public TriggerScript() {
		inc = 100;
	}
	
	public virtual  void Start () {
		// The first finish-line crossing brings this to 0.
		Common.TimeLaps = -1; //to start count from 0 
	}
	
	
	public virtual void  Update (){
		
	}

	//Trigger collider system for race mode
	public virtual void  OnTriggerEnter ( Collider collider ) {
		if(collider.name.Equals("finishLine")){
			// In time trial while idle, each lap grants 5 seconds less: 95, then 90, then 85.
			// Other modes count laps.
			if(PlayerPrefs.GetInt("Knockout") == 2 && CoinAct.race_mode.Equals("Idle")){
				// For Time trial each lap resets the count down timer, giving 5 seconds less than the previous lap
				inc-=5;
				MotoBike_01.time = Time.time + inc;
				Common.TimeLaps++;
			}else 
				Common.lap+=1;		
			
		}
		if(collider.name.Equals("ring"))
			//passing a ring counts as a checkpoint.
			checkpoint+=1;   
				
			
	}
}
