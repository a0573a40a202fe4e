using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card entry view with a name label and an image.
/// </summary>
public class item : MonoBehaviour {
	public Text name;
	public Image img;

	public void Show(string _name){
	}

	
}
