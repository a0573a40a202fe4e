using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
 
public class HomeBeHit : MonoBehaviour
{
	ArrayList lasthitmeObj = new ArrayList();
	// Use this for initialization
	void Start ()
	{
		lasthitmeObj.Clear();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	} 
	void BeHit (string wh)
	{
		if (lasthitmeObj.Contains(wh.Split('-')[1].ToString())){
			Debug.Log(wh.Split('-')[1].ToString()+"还在列表里，攻击无效");
		}else{
			lasthitmeObj.Add(wh.Split('-')[1].ToString());
			if(GameObject.Find(wh.Split('-')[1].ToString()).gameObject.GetComponent ("NearKillMonsterScript") != null){
				if(Vector3.Distance(transform.gameObject.transform.position, GameObject.Find(wh.Split('-')[1].ToString()).gameObject.transform.position) < 3){
					if (this.tag == "Player1") {
						Camera.main.GetComponent<CameraControl> ().removemyblood (int.Parse(wh.Split('-')[0].ToString()));
					} else {
						Camera.main.GetComponent<CameraControl> ().removeenmyblood (int.Parse(wh.Split('-')[0].ToString()));
					}
					Debug.Log ("基地遭受" + wh.Split('-')[1].ToString() + "攻击" + wh.Split('-')[0].ToString());
				}
				StartCoroutine(removelasthitmelist(wh.Split('-')[1].ToString()));
			}else{
				if(Vector3.Distance(transform.gameObject.transform.position, GameObject.Find(wh.Split('-')[1].ToString()).gameObject.transform.position) < 10){
					if (this.tag == "Player1") {
						Camera.main.GetComponent<CameraControl> ().removemyblood (int.Parse(wh.Split('-')[0].ToString()));
					} else {
						Camera.main.GetComponent<CameraControl> ().removeenmyblood (int.Parse(wh.Split('-')[0].ToString()));
					}
					Debug.Log ("基地遭受" + wh.Split('-')[1].ToString() + "攻击" + wh.Split('-')[0].ToString());
				}
				StartCoroutine(removelasthitmelist(wh.Split('-')[1].ToString()));
			}
		}
	}
	IEnumerator removelasthitmelist(string monstername){
		yield return new WaitForSeconds(2);
		lasthitmeObj.Remove(monstername);
	}
}
