using UnityEngine;

public class pipeidaojishi : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows j, then decrements it once per second starting now. The text must stay an integer for
	/// int.Parse.
	/// </summary>
	public void gettime(string j){
		GetComponent<UnityEngine.UI.Text> ().text = j;
		InvokeRepeating ("countDown", 0f, 1f);
	}

	void countDown(){
		GetComponent<UnityEngine.UI.Text> ().text = (int.Parse (GetComponent<UnityEngine.UI.Text> ().text)- 1).ToString();
	}
}
