/*
 * Drives a card-arranging screen: a horizontal ScrollRect that snaps to evenly spaced points, a
 * countdown, and building and saving card slots. Start copies the card string from
 * ReadyCardAndAllCard and runs loadMonsterSave. That coroutine rebuilds filled and empty slots
 * under sKillParent and loose items beside item, using the saved file. GoWar later reads the
 * filled slots back into ReadyCardAndAllCard.AllCardPaixu and the same file, and savefile then
 * loads scene 3. Drag handlers and the two buttons only change targetPos, and Update eases the
 * scroll toward it. Card data is '-'-terminated entries of name,cost,power,life.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
 
public class ScrollRectHelper: MonoBehaviour, IBeginDragHandler,IEndDragHandler{

	public Text daojishi;
	private string paixumessage  = string.Empty; 
	private string fileName ;
	private ScrollRect srect ;
	private float smoothing = 10f; //平滑速度
	private int pageCount = 12;//分页数量
	/// <summary>
	/// Highest snap index, set by ListPageValueInit (59 with the values below).
	/// </summary>
	private float pageIndex ;//页面指数
	private bool isDrag = false;//是否拖拽
	/// <summary>
	/// Starts with 0 so index 0 is the leftmost point; ListPageValueInit appends the rest, giving
	/// pageIndex+1 values from 0 to 1.
	/// </summary>
	private List<float> listPageValue = new List<float>{0};//页码的数值
	private float targetPos = 0;//平滑移动的目标点
	private float nowindex = 0;//当前的index
	public AudioSource buttonSound;
	public GameObject item; 
	public GameObject sKill; 
	public GameObject sKillParent;
	//skillParent在这个下面生成游戏物体，这个是拿来做下移生成的停靠位置
	private int count = 720;
	public GameObject DontDestoryGameObjectPaixu;
	/// <summary>
	/// Directory, ending in '/', where savefile writes and loadMonsterSave reads the per-user file.
	/// Android and iOS use persistentDataPath, the macOS player a folder under dataPath, and every
	/// other platform StreamingAssets under dataPath.
	/// </summary>
	public static string JsonPath
	{
		get
		{
			
			string pathUrl = null;
			if (Application.platform == RuntimePlatform.Android)
			{
				pathUrl = Application.persistentDataPath + "/";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				pathUrl = Application.persistentDataPath + "/";
			}else if(Application.platform == RuntimePlatform.OSXPlayer)
			{
				pathUrl = Application.dataPath+"/Resources/Data/StreamingAssets/";
			}
			else
			{
				pathUrl = Application.dataPath+"/StreamingAssets/";
			}
			return pathUrl;
		}
	}


	public ScrollRectHelper(){
		// Save and load share this one file per ReadyCardAndAllCard.userNoID value, read when the
		// component is constructed.
		fileName = ReadyCardAndAllCard.userNoID+".txt";
	}
	void Awake(){
		// If no object named ReadyPaixuAndAllCard exists, Find returns null and Awake throws
		// before srect and the snap points are set.
		GameObject.Find ("ReadyPaixuAndAllCard").SendMessage ("GetMyNewMonsterMessage");
		GameObject.Find ("ReadyPaixuAndAllCard").SendMessage ("GetPlayerMessage");
		srect = GetComponent<ScrollRect> ();
		ListPageValueInit();  
		//初始化
	}

	//初始化每个点击后的返回定位点
	private void ListPageValueInit(){
		// Integer division comes first: 720 / 12 = 60, minus 1 gives 59, so the loop adds 1/59
		// through 59/59 and the list holds 60 points.
		pageIndex = count / pageCount-1;//获取有多少页面
		if(count != 0){
			for(float i=1;i<=pageIndex;i++)
			{
				listPageValue.Add(i / pageIndex );//获取面页值
			}
		} 
	}
	
	void Update () {
		// Each frame closes Time.deltaTime * smoothing of the remaining gap, about 1/6 at 60 fps,
		// so the view eases in. It is skipped while dragging so it does not fight the pointer.
		if (!isDrag){
			//smoothing越大越快
			srect.horizontalNormalizedPosition = Mathf.Lerp (srect.horizontalNormalizedPosition, targetPos, Time.deltaTime * smoothing);
		}
	}

	public void OnBeginDrag(PointerEventData eventData){
		isDrag = true;
	}

	public void OnEndDrag(PointerEventData eventData){ 
		isDrag = false;
		var normalizedPosition = srect.horizontalNormalizedPosition;//获取水平滚动条的值
		int index = 0;
		// The nearest snap point wins, and strict < keeps the lower index on a tie. For example,
		// 0.5 is equally near 29/59 and 30/59 and snaps to 29.
		var offset = Mathf.Abs(listPageValue[index] - normalizedPosition);
		for(int i=1; i<listPageValue.Count; i++){
			var temp = Mathf.Abs(normalizedPosition - listPageValue[i]);
			if(temp < offset){
				index = i;
				offset = temp;
			} 
		}
		targetPos = listPageValue[index]; 
		// Stored so the buttons step from the snapped point.
		nowindex = index ;
	}

	public void BtnLeftGo(){ 
		buttonSound.Play();
		// Steps six points back, clamped to 0..pageIndex; 3 - 6 becomes 0 and targets 0.
		nowindex = Mathf.Clamp (nowindex-6 , 0, pageIndex);
		targetPos = listPageValue[System.Convert.ToInt32(nowindex)]; 
	}

	public void BtnRightGo(){ 
		buttonSound.Play ();
		// For example, 57 + 6 clamps to 59 and targets 1.0.
		nowindex = Mathf.Clamp (nowindex+6 , 0, pageIndex);
		targetPos = listPageValue[System.Convert.ToInt32(nowindex)]; 
	}
	private string AllCardNew ;
	void  Start (){
		// 30-second countdown. countDown ticks it once per second and starts the battle at 0.
		daojishi.text = "30";
		InvokeRepeating ("countDown", 0f, 1f);
		// Reset to 1 so InvokeRepeating and the Update easing run even if time was left paused.
		Time.timeScale = 1f;
		// Must be set before loadMonsterSave starts, because the coroutine matches and builds
		// cards from it.
		AllCardNew = ReadyCardAndAllCard.LoginBackMonsterValue;
		StartCoroutine(loadMonsterSave());
	}

	void countDown(){
		// The label text is the only countdown state and is parsed back on each tick.
		if (int.Parse (daojishi.text) > 0) {
			daojishi.text = (int.Parse (daojishi.text) - 1).ToString ();
		} else {
			GoWar();
		}
	}

	public void GoWar(){
		buttonSound.Play ();
		paixumessage = string.Empty;
		ReadyCardAndAllCard.AllCardPaixu.Clear ();
		foreach (Transform trans in sKillParent.transform) {
			// Empty slots and slots named skill or skill(Clone) are skipped. A filled card slot
			// holds an item of the same name, whose Cost, Power and Life labels form an entry; two
			// cards save as "A,1,2,3-B,4,5,6-".
			if (trans.gameObject.transform.childCount > 0) {
				if (trans.gameObject.name != "skill" && trans.gameObject.name != "skill(Clone)") {
					ReadyCardAndAllCard.AllCardPaixu.Add(trans.gameObject.name+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Cost").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Power").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Life").GetComponentInChildren<Text> ().text);
					print (trans.gameObject.name+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Cost").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Power").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Life").GetComponentInChildren<Text> ().text);
					paixumessage += trans.gameObject.name+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Cost").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Power").GetComponentInChildren<Text> ().text+","+trans.gameObject.transform.Find (trans.gameObject.name).transform.Find ("Life").GetComponentInChildren<Text> ().text+"-";
				}
			}
		}
		savefileBefore (paixumessage);
	}

	void savefileBefore(string message){
		StartCoroutine (savefile (message));
	}

	public void BackMenu(){
		buttonSound.Play ();
		// Keeps ReadyPaixuAndAllCard alive into scene 1.
		DontDestroyOnLoad (GameObject.Find ("ReadyPaixuAndAllCard"));
		SceneManager.LoadScene (1);
	}

	IEnumerator savefile(string savemessage){
		string file =  JsonPath+fileName;
		FileInfo t = new FileInfo(file); 
		StreamWriter sw; 
		if(!t.Exists)
		{
			// CreateText creates or truncates the file, so each save replaces the previous
			// selection.
			sw = t.CreateText(); 
		}
		else
		{
			sw = t.CreateText();
		}
		sw.WriteLine( savemessage); 
		sw.Close(); 
		sw.Dispose();
		// Waits one frame after the file is closed. Then it keeps ReadyPaixuAndAllCard across the
		// load of scene 3.
		yield return sw;
		
		DontDestroyOnLoad (GameObject.Find ("ReadyPaixuAndAllCard"));
		SceneManager.LoadScene (3);
	}

	IEnumerator loadMonsterSave(){ 
		string path = "file://"+ JsonPath +fileName;  
		WWW wwwText = new WWW(path); 
		yield return wwwText;  
		if(wwwText.text != string.Empty){ 
			ReadyCardAndAllCard.AllCardPaixu.Clear(); 
			string all = wwwText.text;
			// The trailing '-' leaves an empty last piece after Split, hence Length-1.
			for(int i=0;i<all.Split ('-').Length-1;i++)
			{
				print ("有多少保存的怪物"+all.Split ('-')[i]);
				if(!ReadyCardAndAllCard.AllCardPaixu.Contains(all.Split ('-')[i].ToString())) {
					for(int j=0;j<AllCardNew.Split ('-').Length-1;j++)
					{
						// Saved entries supply only the name. Cost, power and life come from the
						// matching AllCardNew entry, so placed cards show current stats.
						if(AllCardNew.Split ('-')[j].ToString().Split (',')[0].ToString() == all.Split ('-')[i].ToString().Split (',')[0].ToString())
						{
							ReadyCardAndAllCard.AllCardPaixu.Add(all.Split ('-')[i].ToString().Split (',')[0].ToString()+","+AllCardNew.Split ('-')[j].ToString().Split (',')[1].ToString()+","+AllCardNew.Split ('-')[j].ToString().Split (',')[2].ToString()+","+AllCardNew.Split ('-')[j].ToString().Split (',')[3].ToString());
						}
					}
				}
			}
			// If no saved name matched a current card, every card gets an empty slot and a list entry.
				for(int i = 0;i<ReadyCardAndAllCard.AllCardPaixu.Count;i++){

							// One filled slot per rebuilt entry, tagged ReadyPaixu and named after
							// the card, with an item child of the same name; GoWar reads this
							// pairing back.
							GameObject slot = Instantiate (sKill);
							slot.tag = "ReadyPaixu";
							slot.name = ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[0];
							slot.transform.parent = sKillParent.transform; 
							slot.transform.localScale = new Vector3 (1, 1, 1);
							GameObject ceil1 = Instantiate (item) as GameObject;
							slot.SetActive (true);
							ceil1.name = string.Empty + ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[0].ToString();
							ceil1.SetActive (true);
							ceil1.transform.localScale = new Vector3 (1, 1, 1);
							ceil1.transform.Find ("ItemIcon").GetComponent<Image> ().sprite = Resources.Load ("MyTexture/" + ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[0].ToString(), typeof(Sprite)) as Sprite;
							ceil1.transform.parent = slot.transform;
							ceil1.transform.Find ("Cost").GetComponentInChildren<Text> ().text = ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[1].ToString();
							ceil1.transform.Find ("Power").GetComponentInChildren<Text> ().text = ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[2].ToString();
							ceil1.transform.Find ("Life").GetComponentInChildren<Text> ().text = ReadyCardAndAllCard.AllCardPaixu [i].ToString().Split (',')[3].ToString();
				}
				// Empty slots make up the rest, so the slot count equals the card count; 5 cards
				// with 2 placed gives 2 filled and 3 empty.
				for(int i=0;i<(AllCardNew.Split ('-').Length-1)-ReadyCardAndAllCard.AllCardPaixu.Count;i++)
				{
							GameObject slot = Instantiate (sKill);
							slot.SetActive (true);
							slot.transform.parent = sKillParent.transform; 
							slot.transform.localScale = new Vector3 (1, 1, 1);
				}
				for (int i = 0; i < AllCardNew.Split ('-').Length-1; i++) {
					// Cards already placed are skipped by whole-entry match; the rest become loose
					// items under item's parent.
					if (ReadyCardAndAllCard.AllCardPaixu.Contains (AllCardNew.Split ('-') [i])) {
						continue;
					}
					GameObject ceil1 = Instantiate (item) as GameObject;
					ceil1.name = string.Empty + AllCardNew.Split ('-') [i].Split (',') [0];
					ceil1.SetActive (true);
					ceil1.transform.localPosition = item.transform.localPosition;
					ceil1.transform.Find ("ItemIcon").GetComponent<Image> ().sprite = Resources.Load ("MyTexture/" + AllCardNew.Split ('-') [i].Split (',') [0], typeof(Sprite)) as Sprite;
					ceil1.transform.parent = item.transform.parent; 
					ceil1.transform.Find ("Cost").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [1];
					ceil1.transform.Find ("Power").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [2];
					ceil1.transform.Find ("Life").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [3];
				}
		}else{
			// With nothing saved, each card gets one empty slot here and one loose item in the
			// next loop.
			for (int i = 0; i < AllCardNew.Split ('-').Length - 1; i++) {
				print (AllCardNew.Split ('-') [i]);
				GameObject slot = Instantiate (sKill);
				slot.SetActive (true);
				slot.transform.parent = sKillParent.transform; 
				slot.transform.localScale = new Vector3 (1, 1, 1);
			}
			for (int i = 0; i < AllCardNew.Split ('-').Length-1; i++) {
				GameObject ceil1 = Instantiate (item) as GameObject;
				ceil1.name = string.Empty + AllCardNew.Split ('-') [i].Split (',') [0];
				ceil1.SetActive (true);
				ceil1.transform.localPosition = item.transform.localPosition;
				ceil1.transform.Find ("ItemIcon").GetComponent<Image> ().sprite = Resources.Load ("MyTexture/" + AllCardNew.Split ('-') [i].Split (',') [0], typeof(Sprite)) as Sprite;
				ceil1.transform.parent = item.transform.parent; 
				ceil1.transform.Find ("Cost").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [1];
				ceil1.transform.Find ("Power").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [2];
				ceil1.transform.Find ("Life").GetComponentInChildren<Text> ().text = AllCardNew.Split ('-') [i].Split (',') [3];
			}
		}
	}

}
