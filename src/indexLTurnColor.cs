/*
 * Fades the Image's red channel up and down. turnColor applies a 0.1 step every 0.1 s, and Update
 * flips the direction when red drops below 0 or passes 0.9.
 */
using UnityEngine;

public class indexLTurnColor : MonoBehaviour {
	private int direction = 0;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("turnColor", 0f, 0.1f);
	}
	
	// Update is called once per frame
	void Update (){
		// direction starts at 0, so nothing changes until red leaves 0..0.9; from 1.0 it falls
		// below 0, then rises again.
		if(gameObject.GetComponent<UnityEngine.UI.Image> ().color.r < 0f ){
			direction = 1;
		}else if(gameObject.GetComponent<UnityEngine.UI.Image> ().color.r > 0.9f){
			direction = 2;
		}
	}

	void turnColor(){
		if(direction == 1){
			// Color(r, g, b) sets alpha to 1, so any transparency is lost on the first step.
			gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color (gameObject.GetComponent<UnityEngine.UI.Image> ().color.r+0.1f, gameObject.GetComponent<UnityEngine.UI.Image> ().color.g, gameObject.GetComponent<UnityEngine.UI.Image> ().color.b);
		}else if(direction == 2){
			gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color (gameObject.GetComponent<UnityEngine.UI.Image> ().color.r-0.1f, gameObject.GetComponent<UnityEngine.UI.Image> ().color.g, gameObject.GetComponent<UnityEngine.UI.Image> ().color.b);
		}
	}
}
