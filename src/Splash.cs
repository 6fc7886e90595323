/*
 * Shows the splash texture fullscreen through OnGUI while Start waits two seconds, then loads
 * scene index 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Splash : MonoBehaviour {
	public Texture splashTexture;
	
	IEnumerator Start (){
		yield return new WaitForSeconds (2);
		Application.LoadLevel (1);
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  OnGUI (){
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), splashTexture);
	}
}
