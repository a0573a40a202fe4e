/*
 * Drives one ranged combat unit in a Unity scene. It picks the nearest object carrying the enemy
 * tag, walks there on its NavMeshAgent, and once within 10 units strikes on timers chosen by its
 * layer. A strike spawns effects and sends the target a BeHit message carrying this unit's
 * strength and name; BeHit on this unit lowers the Blood slider, which serves as its health. The
 * isattack flag gates each new strike and is cleared by a cooldown timer, a landed hit or a lost
 * target. Update retires the unit once the slider drops below 1, and FriendHitButton forwards its
 * parent's name to a scene object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FarKillMonsterScript : MonoBehaviour {
	public GameObject EnemyHome;
	public GameObject EnemyGameObject;
	public GameObject Blood;
	public GameObject Home;
	public string playerTag;
	public string EnemyPlayerTag;
	private GameObject[] enemylist;
	public AudioSource HitSound;

	/// <summary>
	/// Names of attackers whose hits landed in the last 2 seconds; BeHit ignores further hits from
	/// any name still listed.
	/// </summary>
	private ArrayList lasthitmeObj = new ArrayList();

	/// <summary>
	/// Current health, kept equal to the Blood slider after each hit so that opponents reading it
	/// see the live figure.
	/// </summary>
	public float BloodValue = 100f;
	/// <summary>
	/// Damage sent with each strike.
	/// </summary>
	public float BegainStrValue = 10f;
	/// <summary>
	/// 1 while alive, 0 once the death branch in Update has run, so that branch runs only once.
	/// </summary>
	private int mystate = 1;
	/// <summary>
	/// True from the start of an attack until FirstAttackDelay, a landed hit, or a strike that
	/// finds no target clears it.
	/// </summary>
	private bool isattack;
	private bool ismagic;
	private float enemyBloodValue;


	void Start () {		
		lasthitmeObj.Clear ();
		// In these two scenes the unit is only shown, not fought with: whichever of the two combat
		// scripts is present is disabled and the Canvas child is hidden.
		if(SceneManager.GetActiveScene().name == "MyHero" || SceneManager.GetActiveScene().name == "zbar"){
			if(GetComponent("NearKillMonsterScript") != null){
				GetComponent<NearKillMonsterScript> ().enabled = false;
				transform.Find("Canvas").gameObject.SetActive(false);
			}else{
				GetComponent<FarKillMonsterScript> ().enabled = false;
				transform.Find("Canvas").gameObject.SetActive(false);			
			}
		}

	}
	/// <summary>
	/// Expects "strength,health"; for example "10,100" gives 10 damage per strike and a full bar of
	/// 100. float.Parse throws on a missing or non-numeric field.
	/// </summary>
	void GetMonsterBloodAndLifeAndSoOn(string bloodAndSoOn){
		Debug.Log("@@@"+bloodAndSoOn);
		BegainStrValue =float.Parse(bloodAndSoOn.Split(',')[0]);
		BloodValue =float.Parse(bloodAndSoOn.Split(',')[1]);
		Blood.GetComponent<Slider>().maxValue = BloodValue;		
		Blood.GetComponent<Slider>().value = BloodValue;
	}

	/// <summary>
	/// Expects four '-'-separated fields: own tag, home object name, enemy tag and enemy home name,
	/// for example "Player1-HomeA-Player2-HomeB". Tagging the enemy home with the enemy tag puts it
	/// among the candidates that findClosestEnemy searches.
	/// </summary>
	void ReciveValueAfterInst(string Tag_Home_enemytag_enemyHome){
		string[] TAGarr = Tag_Home_enemytag_enemyHome.Split('-');
		transform.tag = TAGarr[0];
		playerTag = TAGarr[0];
		Home = GameObject.Find (TAGarr[1]);
		EnemyPlayerTag = TAGarr[2];
		EnemyHome = GameObject.Find (TAGarr[3]);
		// GameObject.Find returns null for a name that matches no active object, and this line
		// then throws.
		EnemyHome.tag = EnemyPlayerTag;
		if (playerTag == "Player1") {
			Blood.transform.Find ("Fill Area").gameObject.transform.Find ("Fill").GetComponent<Image> ().color = Color.green;
		} else {
			Blood.transform.Find ("Fill Area").gameObject.transform.Find ("Fill").GetComponent<Image> ().color = Color.red;
		}
	}

	void destroyObject(){		
		Destroy (this.gameObject);
	}
		
	void Update () {
		// Slerp clamps its factor to 1, and deltaTime*1000 exceeds 1 at ordinary frame rates
		// (0.016 s gives 16). The bar's parent is therefore set straight to the fixed world
		// rotation each frame, whichever way the unit faces.
		Blood.transform.parent.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler (0, -90, 0), Time.deltaTime*1000);

		if (mystate == 1) {
			// Anything below 1 counts as dead, so a leftover 0.5 health still kills.
			if (Blood.GetComponent<Slider> ().value < 1) {
				GetComponent<NavMeshAgent> ().enabled = false;
				GetComponent<Animator> ().SetInteger ("MonsterState", 3);
				if (tag == "Player1") {
				} else {
					// Kills of units not tagged Player1 add one to the camera's kill counter text,
					// which must hold an integer.
					Camera.main.GetComponent<CameraControl> ().KILLadd.text = (int.Parse (Camera.main.GetComponent<CameraControl> ().KILLadd.text) + 1).ToString ();
				}
				// Retagging removes the body from enemy tag searches during the 3 seconds before
				// it is destroyed.
				transform.tag = "DeadMonster";
				Invoke ("destroyObject", 3.0f);
				Blood.SetActive (false);
				mystate = 0;
			} else {
				// Unity's null check is also true for a destroyed target, so a killed target
				// triggers a fresh search.
				if (EnemyGameObject == null) {
					findClosestEnemy ();
				} else {
					// Reads the target's health from whichever of the two combat scripts it
					// carries.
					if(EnemyGameObject.GetComponent("NearKillMonsterScript")!=null){
						enemyBloodValue = EnemyGameObject.GetComponent<NearKillMonsterScript> ().BloodValue;
					}else{
						enemyBloodValue = EnemyGameObject.GetComponent<FarKillMonsterScript> ().BloodValue;
					}
					if (enemyBloodValue >= 1) {
						transform.LookAt(EnemyGameObject.transform);
						// Farther than 10 units means chase; otherwise the unit stands and
						// attacks.
						if (Vector3.Distance (this.gameObject.transform.position, EnemyGameObject.gameObject.transform.position) > 10) {
							GetComponent<Animator> ().SetInteger ("MonsterState", 1);
							GetComponent<NavMeshAgent> ().enabled = true;
							GetComponent<NavMeshAgent> ().destination = EnemyGameObject.gameObject.transform.position;
						} else {
							GetComponent<Animator> ().SetInteger ("MonsterState", 2);
							GetComponent<NavMeshAgent> ().enabled = false;
							if (!isattack) {
				
									// Two timers start here: AttackRemoveBlood schedules the
									// cooldown, and the branches below schedule the strike itself.
									// For layer 8 the strike lands at 0.6 s and attacks reopen at
									// 2 s.
									AttackRemoveBlood ();
									if (this.gameObject.layer == 11) {
										// This layer strikes at once and again after its delay.
										MonsterMagicDelay ();
										Invoke ("MonsterMagicDelay", 1f);
									} else if (this.gameObject.layer == 8) {
										Invoke ("MonsterMagicDelay", 0.6f);
									} else if (this.gameObject.layer == 9) {
										Invoke ("MonsterMagicDelay", 0.7f);
									} else if (this.gameObject.layer == 12) {
										Invoke ("MonsterMagicDelay", 1f);
									} else if (this.gameObject.layer == 14) {
										Invoke ("MonsterMagicDelay", 1.1f);
									} else if (this.gameObject.layer == 15) {
										Invoke ("MonsterMagicDelay", 1);
									} else if (this.gameObject.layer == 17) {
										Invoke ("MonsterMagicDelay", 1);
									} else {
										Invoke ("MonsterMagicDelay", 0.5f);
									}
									isattack = true;

							}
						}
					} else {
						// A target below 1 health is dropped, so the next frame searches again.
						EnemyGameObject = null;
					}
				}
			}
		} 		
	}
		
	void AttackRemoveBlood(){
		// This blocks new attacks until FirstAttackDelay runs. Layers with no branch below never
		// schedule it, so only a hit taken through BeHit, or a strike whose target is gone, frees
		// them again.
		isattack = true;
		if (this.gameObject.layer == 8) {

			Invoke ("FirstAttackDelay", 2f);
		} else if (this.gameObject.layer == 9) {

			Invoke ("FirstAttackDelay", 1.8f);
		} else if (this.gameObject.layer == 10) {

			Invoke ("FirstAttackDelay", 1.7f);
		} else if (this.gameObject.layer == 11) {

			Invoke ("FirstAttackDelay", 1.6f);
		} else if (this.gameObject.layer == 12) {

			Invoke ("FirstAttackDelay", 1.5f);
		} else if (this.gameObject.layer == 13) {

			Invoke ("FirstAttackDelay", 1.5f);
		} else if (this.gameObject.layer == 14) {

			Invoke ("FirstAttackDelay", 1.65f);
		} else if (this.gameObject.layer == 15) {

			Invoke ("FirstAttackDelay", 1.65f);
		} else if (this.gameObject.layer == 17) {

			Invoke ("FirstAttackDelay", 1.65f);
		} 


	}

	/// <summary>
	/// Plays the sound, spawns the layer's effects, then delivers the damage. Each effect is named
	/// after this unit plus a suffix, and it is skipped while an object with the expected name
	/// still exists.
	/// </summary>
	void MonsterMagicDelay(){
		HitSound.Play ();
		if (EnemyGameObject != null) {
			if (this.gameObject.layer == 8) {		
				if(GameObject.Find(this.gameObject.name+"BlueEnchantress")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/BlueEnchantress") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/BlueEnchantress"), new Vector3 (this.transform.position.x, this.transform.position.y+2, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "BlueEnchantress";
				}
				if(GameObject.Find(this.gameObject.name+"BlueEnchantressHit")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/BlueEnchantressHit") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/BlueEnchantressHit"), new Vector3 (EnemyGameObject.transform.position.x, EnemyGameObject.transform.position.y+10, EnemyGameObject.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "BlueEnchantressHit";
				}

			} else if (this.gameObject.layer == 9) {
				if(GameObject.Find(this.gameObject.name+"MagicTortoise")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/MagicTortoise") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/MagicTortoise"), new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "MagicTortoise"+Time.deltaTime;
				}
				if(GameObject.Find(this.gameObject.name+"MagicTortoiseHit")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/MagicTortoiseHit") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/MagicTortoiseHit"), EnemyGameObject.transform.position, fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "MagicTortoiseHit";
				}

			} else if (this.gameObject.layer == 10) {
				if(GameObject.Find(this.gameObject.name+"Vulture")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/Vulture") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/Vulture"), new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					// Homing effects for layers 10, 11, 12 and 15 receive the target through a
					// zhuizong message.
					fx.SendMessage ("zhuizong", EnemyGameObject);
					fx.name = this.gameObject.name + "Vulture";
				}

			} else if (this.gameObject.layer == 11) {
				if(GameObject.Find(this.gameObject.name+"GiantSpider")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/GiantSpider") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/GiantSpider"), new Vector3 (this.transform.position.x, this.transform.position.y + 2, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.SendMessage ("zhuizong", EnemyGameObject);
					fx.name = this.gameObject.name + "GiantSpider";
				}

			} else if (this.gameObject.layer == 12) {
				if(GameObject.Find(this.gameObject.name+"GiantBat")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/GiantBat") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/GiantBat"), new Vector3 (this.transform.position.x, this.transform.position.y-1, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.SendMessage ("zhuizong", EnemyGameObject);
					fx.name = this.gameObject.name + "GiantBat";
				}

			} else if (this.gameObject.layer == 13) {
				if(GameObject.Find(this.gameObject.name+"LavaLeaper")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/LavaLeaper") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/LavaLeaper"), new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "LavaLeaper";
				}

			} else if (this.gameObject.layer == 14) {
				if(GameObject.Find(this.gameObject.name+"StoneMan")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/StoneMan") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/StoneMan"), new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "StoneMan";
				}

				if(GameObject.Find(this.gameObject.name+"StoneManHit")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/StoneManHit") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/StoneManHit"), EnemyGameObject.transform.position, fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "StoneManHit";
				}

			} else if (this.gameObject.layer == 15) {
				if(GameObject.Find(this.gameObject.name+"Scorpion")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/Scorpion") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/Scorpion"), new Vector3 (this.transform.position.x, this.transform.position.y+2, this.transform.position.z), fxPrefab.transform.rotation) as GameObject;
					fx.SendMessage ("zhuizong", EnemyGameObject);
					fx.name = this.gameObject.name + "Scorpion";
				}

			} else if (this.gameObject.layer == 17) {
				if(GameObject.Find(this.gameObject.name+"klg")){
				}else{
					GameObject fxPrefab = Resources.Load ("FX/klg") as GameObject;
					GameObject fx = Instantiate (Resources.Load ("FX/klg"), EnemyGameObject.transform.position, fxPrefab.transform.rotation) as GameObject;
					fx.name = this.gameObject.name + "klg";
				}

			}
			// The message is "strength-name", for example "10-Monster3". The receiver splits on
			// '-', so a name containing '-' would shift the fields.
			if (EnemyGameObject != null) {
				EnemyGameObject.SendMessage ("BeHit", BegainStrValue + "-" + this.gameObject.name);
			} else {
				// With no target, the gate reopens at once rather than waiting for the cooldown.
				isattack = false;
			}
		} else {
			isattack = false;
		}
	}

	/// <summary>
	/// End of the cooldown scheduled by AttackRemoveBlood.
	/// </summary>
	void FirstAttackDelay(){
		isattack = false;
		ismagic = false;
	}
		
	/// <summary>
	/// Turns to fight whoever hit it, then applies damage unless that attacker already landed a hit
	/// in the last 2 seconds. For example, a layer-11 attacker's second strike 1 s after its first
	/// falls inside this window and deals no damage here. If the attacker no longer exists, Find
	/// returns null and .gameObject throws.
	/// </summary>
	void BeHit(string  damageAndAttacker){	
		EnemyGameObject =GameObject.Find(damageAndAttacker.Split('-')[1]).gameObject;
		if (lasthitmeObj.Contains (damageAndAttacker.Split('-')[1])) {
			Debug.Log(damageAndAttacker.Split('-')[1]+"还在列表里，攻击无效");
		} else {
			Debug.Log(damageAndAttacker.Split('-')[1]+"不在列表里，有效攻击");
			lasthitmeObj.Add (damageAndAttacker.Split('-')[1]);
			Debug.Log (this.name + "被" + GameObject.Find(damageAndAttacker.Split('-')[1]) + "攻击" + damageAndAttacker.Split('-')[0]);
			// The slider clamps to its range; for example, "10-Monster3" applied to 100 leaves 90.
			Blood.GetComponent<Slider> ().value = Blood.GetComponent<Slider> ().value - float.Parse (damageAndAttacker.Split('-')[0]);
			BloodValue = Blood.GetComponent<Slider> ().value;
			StartCoroutine (removelasthitmelist(damageAndAttacker.Split('-')[1]));
			// A landed hit also reopens this unit's attack gate, so it can strike back on its next
			// in-range frame without waiting for its cooldown.
			isattack = false;
		}
	}
	/// <summary>
	/// Ends the 2-second immunity to one attacker; the coroutine stops if this object is destroyed
	/// first.
	/// </summary>
	IEnumerator removelasthitmelist(string monstername){
		yield return new WaitForSeconds (2f);
		lasthitmeObj.Remove (monstername);
	}



	/// <summary>
	/// Scans linearly for the nearest object with the enemy tag by straight-line distance, and dead
	/// units are excluded by their retag. FindGameObjectsWithTag returns an empty array when
	/// nothing matches, and that case falls back to EnemyHome.
	/// </summary>
	void findClosestEnemy(){

		enemylist = null;
		enemylist= GameObject.FindGameObjectsWithTag (EnemyPlayerTag);
		if (enemylist.Length > 0) {
			GameObject closest = null;
			float distance = Mathf.Infinity;
			for (int i =0; i < enemylist.Length; i++) {
				float curDistance = Vector3.Distance (enemylist [i].transform.position, transform.position);
				if (curDistance < distance) {
					closest = enemylist [i];
					distance = curDistance;
				}
			}
			EnemyGameObject = closest.gameObject;
		} else {
			EnemyGameObject = EnemyHome;
		}
	}


}

/// <summary>
/// Does nothing except in hitwho.
/// </summary>
public class FriendHitButton : MonoBehaviour {
	private void Start () {
		
	}
	private void Update () {

	}
	/// <summary>
	/// Sends the parent's name to the object named ReadyPaixuAndAllCard as two messages, in this
	/// order. Find returns null if that object is absent, and the first SendMessage then throws.
	/// </summary>
	public void hitwho () {
        Debug.Log(transform.parent.name);
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("enmyGetMyNewMonsterMessage", transform.parent.name);
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("enmyGetPlayerMessage", transform.parent.name);
    }
}
