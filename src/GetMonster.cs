/*
 * Lets the player get a monster either by submitting scanned code text or by spending diamonds,
 * and shows the result. Both paths end in IPostData, which posts a code with the user ID and reads
 * a comma-separated reply. Field 0 names the sprite and prefab, fields 1 to 3 are cost, power and
 * life, and field 4 is a status code that picks the panel to show. buyguaiwu passes the purchase
 * reply on to IPostData as the code, then lowers the static diamond balance. Spawned models are
 * tagged "Monster", so each new request or back action destroys the previous ones first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GetMonster : MonoBehaviour
{
	public GameObject MonsterPicImage;
	public GameObject MonsterInstPos;
	public AudioSource buttonSound;
	public Text havezuanshi;
	public GameObject bymonsterwindow;
	private string dataStr;
	private Text t;
	public string url = "http://www.game-server.example/studentpic/qrcode.php";
	public string buymonsterurl = "http://www.game-server.example/studentpic/buymonsterurl.php";
	private string m_info = "Nothing";

	void Start ()
	{
		dataStr = string.Empty;
		// Shows the balance held in the static ReadyCardAndAllCard.userzuanshi, which the purchase
		// path also lowers.
		havezuanshi.text = "拥有钻石:"+ReadyCardAndAllCard.userzuanshi.ToString();
	}

	void OnDestroy ()
	{ 
	}
    void Update()
    { 
    }

	/// <summary>
	/// Returns to the purchase window. The picture is tweened back to x = 0 over one second,
	/// undoing the move to -60 made in IPostData.
	/// </summary>
	public void backbymonster(){
		buttonSound.Play();
		bymonsterwindow.SetActive(true);
		MonsterPicImage.SetActive(false);
		MonsterPicImage.transform.DOMoveX(0,1);
		foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Monster"))
		{
			Destroy(temp);
		}
	}
	/// <summary>
	/// Checks the balance locally first. The server can still refuse with reply "0", which
	/// buyguaiwu handles.
	/// </summary>
	public void bymonster(int money){
		buttonSound.Play();
		if(ReadyCardAndAllCard.userzuanshi < money){
			GameObject.Find("wenzitishi").GetComponent<Text>().text = "余额不足，无法完成购买";
			Debug.Log("余额不足");
		}else{
			StartCoroutine(buyguaiwu(money));
		}
	}
	/// <summary>
	/// leibie receives the same value as money. It is posted as the category and subtracted from
	/// the local balance on success. For example, with a balance of 100, a purchase of 30 leaves
	/// 70.
	/// </summary>
	IEnumerator buyguaiwu(int leibie){
		WWWForm form = new WWWForm();
		form.AddField("leibie",leibie);
		form.AddField("UserID", ReadyCardAndAllCard.userID);
		WWW www = new WWW(buymonsterurl,form);
		yield return www;
		Debug.Log(www.text);
		// Replies "0", "1" and "2" are error codes that leave the balance untouched. Any other
		// text is treated as a monster code.
		if (www.error != null)
		{
			GameObject.Find("wenzitishi").GetComponent<Text>().text = "购买时发生错误，请重新购买";
		}else{
			if(www.text == "0"){
				GameObject.Find("wenzitishi").GetComponent<Text>().text = "余额不足，无法完成购买";
			}else if(www.text == "1"){
				GameObject.Find("wenzitishi").GetComponent<Text>().text = "非法操作，系统已记录";
			}else if(www.text == "2"){
				GameObject.Find("wenzitishi").GetComponent<Text>().text = "服务器发生错误";
			}else{
				// Resets every result panel and removes old models, the same reset Scan does, so
				// only the new result shows.
				MonsterPicImage.transform.Find("Cost").GetComponent<Text>().text = string.Empty;
				MonsterPicImage.transform.Find("Power").GetComponent<Text>().text = string.Empty;
				MonsterPicImage.transform.Find("Life").GetComponent<Text>().text = string.Empty;
				MonsterPicImage.transform.Find("NewHeroText").gameObject.SetActive(false);
				MonsterPicImage.transform.Find("SeemHeroText").gameObject.SetActive(false);
				MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(false);
				MonsterPicImage.transform.Find("EverydayLose").gameObject.SetActive(false);
				MonsterPicImage.transform.Find("ScanLose").gameObject.SetActive(false);
				MonsterPicImage.transform.Find("wrong").gameObject.SetActive(false);
				MonsterPicImage.SetActive(false);
				foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Monster"))
				{
					Destroy(temp);
				}
				// IPostData runs on its own. The lines below run at once without waiting for its
				// reply.
				StartCoroutine(IPostData(www.text));
				GameObject.Find("wenzitishi").GetComponent<Text>().text = string.Empty;
				// Only the local copy of the balance is lowered here. It is not reread from the
				// server.
				ReadyCardAndAllCard.userzuanshi -= leibie;
				havezuanshi.text = "拥有钻石:"+ReadyCardAndAllCard.userzuanshi.ToString();
			}
		}
	}
	/// <summary>
	/// code.text is the scanned content. It is posted as-is after the previous result is cleared.
	/// </summary>
	public void Scan (Text code)
	{
		buttonSound.Play();
		Debug.Log(code.text);
		MonsterPicImage.transform.Find("Cost").GetComponent<Text>().text = string.Empty;
		MonsterPicImage.transform.Find("Power").GetComponent<Text>().text = string.Empty;
		MonsterPicImage.transform.Find("Life").GetComponent<Text>().text = string.Empty;
		MonsterPicImage.transform.Find("NewHeroText").gameObject.SetActive(false);
		MonsterPicImage.transform.Find("SeemHeroText").gameObject.SetActive(false);
		MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(false);
		MonsterPicImage.transform.Find("EverydayLose").gameObject.SetActive(false);
		MonsterPicImage.transform.Find("ScanLose").gameObject.SetActive(false);
		MonsterPicImage.transform.Find("wrong").gameObject.SetActive(false);
		MonsterPicImage.SetActive(false);
		foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Monster"))
		{
			Destroy(temp);
		}
		StartCoroutine(IPostData(code.text));
	}
	IEnumerator IPostData(string data)
	{
		WWWForm form = new WWWForm();
		form.AddField("qrcode",data);
		form.AddField("UserID", ReadyCardAndAllCard.userID);
		WWW www = new WWW (url, form);
		yield return www;
	
		// On a network error, m_info keeps the error text and only the ScanLose panel is shown.
		// The purchase window stays open.
		if (www.error != null) {
			m_info = www.error;
			MonsterPicImage.SetActive(true);
			MonsterPicImage.transform.Find("ScanLose").gameObject.SetActive(true);
			yield return null;
		} else {
			m_info = www.text;
			Debug.Log(m_info);
			MonsterPicImage.SetActive(true);
			MonsterPicImage.transform.DOMoveX(-60,1);
			// Every successful reply must have at least five fields, because field 4 is read in
			// every branch. Status 1 also needs fields 5 and 6, and statuses 2 and 31 to 34 need
			// fields 7 and 8.
			MonsterPicImage.GetComponent<Image>().sprite = Resources.Load ("MyTexture/" + m_info.Split(',')[0], typeof(Sprite)) as Sprite;
			// Statuses 999 and 5 show only a panel and spawn no model.
			if(m_info.Split(',')[4] != "999" && m_info.Split(',')[4] != "5"){
				// The prefab is loaded from Resources "Monster/<field 0>". The same name is used
				// for the sprite in "MyTexture/".
				GameObject monster = Instantiate(Resources.Load ("Monster/"+ m_info.Split(',')[0]) as GameObject);
				MonsterPicImage.transform.Find("Cost").GetComponent<Text>().text = m_info.Split(',')[1];
				MonsterPicImage.transform.Find("Power").GetComponent<Text>().text = m_info.Split(',')[2];
				MonsterPicImage.transform.Find("Life").GetComponent<Text>().text = m_info.Split(',')[3];
				GameObject monsterPrefab = Resources.Load ("Monster/"+ m_info.Split(',')[0]) as GameObject;
				monster.transform.tag = "Monster";
				// Parenting to MonsterInstPos places the model at that anchor's origin. Of the two
				// rotation assignments, the final one leaves a 15-degree tilt on x.
				monster.transform.parent = MonsterInstPos.transform;
				// Lets touch input rotate and pinch-scale the spawned model.
				monster.AddComponent<HeroSceneTurnRoation>();//添加旋转组件
				monster.transform.localPosition = new Vector3 (0f, 0f, 0f);
				monster.transform.localRotation = monsterPrefab.transform.rotation;
				monster.transform.localRotation = Quaternion.Euler (15f, 0f, 0f);
				monster.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Setting parent to null keeps the world pose just set, so the model stays at the
				// anchor but is no longer its child.
				monster.transform.parent = null;
				if(m_info.Split(',')[4] == "1"){
					MonsterPicImage.transform.Find("NewHeroText").gameObject.SetActive(true);
					MonsterPicImage.transform.Find("NewHeroText").gameObject.GetComponent<Text>().text = "恭喜获得新英雄，战斗能力值\n攻击力："+m_info.Split(',')[2]+"／"+m_info.Split(',')[5]+"\n血量值："+m_info.Split(',')[3]+"/"+m_info.Split(',')[6]+"\n出战点数："+m_info.Split(',')[1]+"／次";
					// Status 1 appends "-name,cost,power,life" to the shared string. Records are
					// separated by dashes and their fields by commas.
					ReadyCardAndAllCard.LoginBackMonsterValue = ReadyCardAndAllCard.LoginBackMonsterValue +"-"+ m_info.Split(',')[0]+","+ m_info.Split(',')[1]+","+ m_info.Split(',')[2]+","+ m_info.Split(',')[3];
				}else if(m_info.Split(',')[4] == "2"){
					MonsterPicImage.transform.Find("SeemHeroText").gameObject.SetActive(true);
					MonsterPicImage.transform.Find("SeemHeroText").gameObject.GetComponent<Text>().text = "拥有相同英雄，属性点已经自动回收\n已将回收的属性点数存入仓库中\n存储变化：攻击"+m_info.Split(',')[7]+"(+"+m_info.Split(',')[2]+")／血量"+m_info.Split(',')[8]+"(+"+m_info.Split(',')[3]+")";
				}else if(m_info.Split(',')[4] == "31"){
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(true);
					// Statuses 31 to 34 differ only in the fixed gain shown: 10, 20, 30 or 50.
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.GetComponent<Text>().text = "扫描成功获取属性\n属性点已存入仓库\n仓库属性变化：攻击"+m_info.Split(',')[7]+"(+10)／血量"+m_info.Split(',')[8]+"(+10)";
				}else if(m_info.Split(',')[4] == "32"){
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(true);
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.GetComponent<Text>().text = "扫描成功获取属性\n属性点已存入仓库\n仓库属性变化：攻击"+m_info.Split(',')[7]+"(+20）／血量"+m_info.Split(',')[8]+"(+20)";
				}else if(m_info.Split(',')[4] == "33"){
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(true);
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.GetComponent<Text>().text = "扫描成功获取属性\n属性点已存入仓库\n仓库属性变化：攻击"+m_info.Split(',')[7]+"(+30)／血量"+m_info.Split(',')[8]+"(+30)";
				}else if(m_info.Split(',')[4] == "34"){
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.SetActive(true);
					MonsterPicImage.transform.Find("EverydaySucess").gameObject.GetComponent<Text>().text = "扫描成功获取属性\n属性点已存入仓库\n仓库属性变化：攻击"+m_info.Split(',')[7]+"(+50)／血量"+m_info.Split(',')[8]+"(+50)";
				}else if(m_info.Split(',')[4] == "4"){
					MonsterPicImage.transform.Find("EverydayLose").gameObject.SetActive(true);
				}
			}else  if(m_info.Split(',')[4] == "5"){
				MonsterPicImage.transform.Find("ScanLose").gameObject.SetActive(true);
			}else  if(m_info.Split(',')[4] == "999"){
				MonsterPicImage.transform.Find("wrong").gameObject.SetActive(true);
			}
			// The purchase window is hidden after any reply that arrived without a network error,
			// including statuses 5 and 999.
			bymonsterwindow.SetActive(false);
			// The receiving object must exist in this scene. The scene-change methods below keep
			// it alive with DontDestroyOnLoad.
			GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
			GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
		}
	}
	public void backToMenu ()
	{
		buttonSound.Play();
		DontDestroyOnLoad (GameObject.Find("ReadyPaixuAndAllCard"));
		// Scene 1 and scene 4 are build-settings indices.
		SceneManager.LoadScene (1);
	}
	public void backToMyhero ()
	{
		buttonSound.Play();
		DontDestroyOnLoad (GameObject.Find("ReadyPaixuAndAllCard"));
		SceneManager.LoadScene (4);
	} 
}
