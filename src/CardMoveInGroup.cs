using UnityEngine;
using UnityEngine.EventSystems;

public class CardMoveInGroup : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("按下" + gameObject.name);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("抬起" + gameObject.name);
    }
}
