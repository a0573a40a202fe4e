using UnityEngine;

public class opendelfriendwindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The object's name must be the numeric user id, or int.Parse throws.
	/// </summary>
	public void opendelwindow(){
		Camera.main.gameObject.SendMessage ("openshanchuwindow", 1);
		Camera.main.gameObject.GetComponent<MenuScript> ().deluserid = int.Parse (gameObject.name);
	}
}
