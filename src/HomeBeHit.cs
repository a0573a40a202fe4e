/*
 * Lets a base take damage from messages of the form "damage-attackerName", such as "25-Orc". Each
 * attacker name gets a two-second cooldown during which its further hits are ignored. Damage is
 * applied only when the attacker is close enough: 3 units for attackers with NearKillMonsterScript
 * and 10 units for others. The base's tag decides which blood bar on CameraControl loses health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
 
public class HomeBeHit : MonoBehaviour
{
	/// <summary>
	/// Names of attackers still in their two-second cooldown.
	/// </summary>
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
	void BeHit (string damageAndAttacker)
	{
		// Split('-') takes field 1 as the attacker name, so a name containing '-' would be cut at
		// the dash.
		if (lasthitmeObj.Contains(damageAndAttacker.Split('-')[1])){
			Debug.Log(damageAndAttacker.Split('-')[1]+"还在列表里，攻击无效");
		}else{
			// The name is added before the distance check, so an out-of-range hit also starts the
			// cooldown.
			lasthitmeObj.Add(damageAndAttacker.Split('-')[1]);
			// The attacker is looked up by name and must exist in the scene under that exact name.
			if(GameObject.Find(damageAndAttacker.Split('-')[1]).GetComponent ("NearKillMonsterScript") != null){
				if(Vector3.Distance(transform.position, GameObject.Find(damageAndAttacker.Split('-')[1]).transform.position) < 3){
					// A base tagged "Player1" lowers the player's own bar. Any other tag lowers
					// the enemy's bar.
					if (this.tag == "Player1") {
						Camera.main.GetComponent<CameraControl> ().removemyblood (int.Parse(damageAndAttacker.Split('-')[0]));
					} else {
						Camera.main.GetComponent<CameraControl> ().removeenmyblood (int.Parse(damageAndAttacker.Split('-')[0]));
					}
					Debug.Log ("基地遭受" + damageAndAttacker.Split('-')[1] + "攻击" + damageAndAttacker.Split('-')[0]);
				}
				StartCoroutine(removelasthitmelist(damageAndAttacker.Split('-')[1]));
			}else{
				if(Vector3.Distance(transform.position, GameObject.Find(damageAndAttacker.Split('-')[1]).transform.position) < 10){
					if (this.tag == "Player1") {
						Camera.main.GetComponent<CameraControl> ().removemyblood (int.Parse(damageAndAttacker.Split('-')[0]));
					} else {
						Camera.main.GetComponent<CameraControl> ().removeenmyblood (int.Parse(damageAndAttacker.Split('-')[0]));
					}
					Debug.Log ("基地遭受" + damageAndAttacker.Split('-')[1] + "攻击" + damageAndAttacker.Split('-')[0]);
				}
				StartCoroutine(removelasthitmelist(damageAndAttacker.Split('-')[1]));
			}
		}
	}
	/// <summary>
	/// Frees the attacker's name after two seconds so its next hit counts again.
	/// </summary>
	IEnumerator removelasthitmelist(string monstername){
		yield return new WaitForSeconds(2);
		lasthitmeObj.Remove(monstername);
	}
}
