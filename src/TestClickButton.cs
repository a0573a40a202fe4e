using UnityEngine;

public class TestClickButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // Logs this GameObject's name so you can see which button received the click.
        Debug.Log(name);
    }
}
