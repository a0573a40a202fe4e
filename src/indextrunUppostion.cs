/*
 * Runs the same up-and-down cycle on the Image's blue channel. Each step also moves the object 1.1
 * units up while blue rises and down while it falls, so it bobs in step with the tint.
 */
using UnityEngine;

public class indextrunUppostion : MonoBehaviour {
	private int direction = 0;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("turnColor", 0f, 0.1f);
	}
	
	// Update is called once per frame
	void Update (){
		// Until blue leaves 0..0.9, direction stays 0 and neither color nor position changes.
		if(gameObject.GetComponent<UnityEngine.UI.Image> ().color.b < 0f ){
			direction = 1;
		}else if(gameObject.GetComponent<UnityEngine.UI.Image> ().color.b > 0.9f){
			direction = 2;
		}
	}

	void turnColor(){
		if(direction == 1){
			// Translate moves along local axes by default; Color(r, g, b) resets alpha to 1.
			transform.Translate(0f,1.1f,0f);
			gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color (gameObject.GetComponent<UnityEngine.UI.Image> ().color.r, gameObject.GetComponent<UnityEngine.UI.Image> ().color.g, gameObject.GetComponent<UnityEngine.UI.Image> ().color.b+0.1f);
		}else if(direction == 2){
			gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color (gameObject.GetComponent<UnityEngine.UI.Image> ().color.r, gameObject.GetComponent<UnityEngine.UI.Image> ().color.g, gameObject.GetComponent<UnityEngine.UI.Image> ().color.b-0.1f);
			transform.Translate(0f,-1.1f,0f);
		}
	}

}
