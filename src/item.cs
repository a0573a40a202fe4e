/*
 * Shows a card: sets the label to the name and loads the Sprite at MyTexture/<name> from
 * Resources, null if none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class item : MonoBehaviour {
	public Text name;
	public Image img;

	public void Show(string _name){
		name.text = _name;
		img.sprite = Resources.Load("MyTexture/" + _name, typeof(Sprite)) as Sprite;
	}

	
}
