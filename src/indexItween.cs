/*
 * Makes the attached object pulse endlessly: iTween scales it toward 0.97 at speed 0.05 with sine
 * ease-out, ping-ponging back.
 */
using UnityEngine;
using System.Collections;

public class indexItween : MonoBehaviour {
	// Use this for initialization
	void Start () {

		Hashtable UIrotate = new Hashtable ();
		UIrotate.Add("scale", new Vector3 (0.97f,0.97f,0.97f));
		UIrotate.Add("speed", 0.05f);
		UIrotate.Add("easeType", iTween.EaseType.easeOutSine);

		UIrotate.Add ("loopType", iTween.LoopType.pingPong);
		iTween.ScaleTo (this.gameObject, UIrotate);//以speed的速度朝scale缩放
	}

}
