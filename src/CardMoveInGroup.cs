/*
 * Moves a card into the first empty child slot of sKillParent when the pointer is released on it,
 * and renames that slot to the card; pressing only logs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CardMoveInGroup : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public GameObject sKillParent;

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
        // A card already in a slot stays put; with no empty slot nothing changes.
        if (transform.parent.parent == sKillParent.transform) return;
        foreach (Transform slot in sKillParent.transform)
        {
            if (slot.childCount == 0)
            {
                transform.parent = slot;
                slot.name = gameObject.name;
                break;
            }
        }
    }
}
