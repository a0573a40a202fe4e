/*
 * Runs the main menu: Start fills the profile labels from static fields on ReadyCardAndAllCard,
 * and the public methods serve as UI handlers that play buttonSound, toggle panels or start
 * coroutines. Each server coroutine POSTs a WWWForm and waits for the reply. It parses the reply
 * text, which is comma-separated with '^' between records in the friend list, and reports the
 * outcome in the shared xinxiwindow message box. Matchmaking runs in this order: GoHeroPX,
 * pipeiing, pipeidelay (fetch the opponent and store it in the static fields), zhunbeiing, then
 * zhunbeiingdelay, which loads scene 2 and keeps the ReadyPaixuAndAllCard object alive. After a
 * friend is added or removed, the friend list is rebuilt by calling openorclosedFriendList(0) and
 * then openorclosedFriendList(1).
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class MenuScript : MonoBehaviour
{
	public Text username;
	public Text ID;
	public Text Health;
	public GameObject editorNickNameWindow;
	public GameObject editorPassword;
	public GameObject FriendListWindow;
	public GameObject AddFriendWindow;
	public Image Personpic;
	/// <summary>
	/// Holds two child groups. "NoMay" is shown while the search runs and "may" is shown once an
	/// opponent has been found; each has "my" labels and "may" also has "enmy" labels.
	/// </summary>
	public GameObject zhandoutiaozhuanwindow;

	/// <summary>
	/// Shared message box. Every handler writes into its "Content/error" Text child and activates
	/// it, and closedxinxiwindow hides it again.
	/// </summary>
	public GameObject xinxiwindow;
	public GameObject touxiangwindow;
	public GameObject password, NewPassword, newnickname;
	/// <summary>
	/// EnmyID must carry an InputField component, because reserchEnmy reads the typed opponent ID
	/// from it.
	/// </summary>
	public GameObject shanchuwindow, EnmyID;
	public GameObject FriendGroup;
	public Text ZuanShi;

	/// <summary>
	/// These are public fields, so values set in the Inspector take the place of these defaults.
	/// </summary>
	public string nickurl = "http://game-server.example/studentpic/editnickname.php"; // 修改昵称
	public string passwordurl = "https://game-server.example/studentpic/editpass.php"; // 修改密码
	public string enmyserchurl = "http://game-server.example/studentpic/enmyserchurl.php"; // 增加敌人
	public string changepicurl = "http://game-server.example/studentpic/changepicurl.php"; // 修改头像
	public string listfriendurl = "http://game-server.example/studentpic/listfriendurl.php"; // 列出敌人
	public string delfriendurl = "http://game-server.example/studentpic/delfriendurl.php"; //删除好友
	public string suijiurl = "http://game-server.example/studentpic/suijiurl.php"; //随机匹配

	/// <summary>
	/// Sent by shanchufriend as the friend to delete. This class never assigns it, so it keeps 0
	/// unless something outside sets it before the delete button is used.
	/// </summary>
	public int deluserid;

	public AudioSource buttonSound;

	void Start()
	{
		// WaitForSeconds in pipeidelay and zhunbeiingdelay counts scaled time. With a time scale
		// of 0 left over from elsewhere, matchmaking would never advance.
		Time.timeScale = 1;
		Screen.orientation = ScreenOrientation.Landscape;
		username.text = ReadyCardAndAllCard.userNickName; //用户名称
		ID.text = "ID:" + ReadyCardAndAllCard.userNoID; //ID
		ZuanShi.text = ReadyCardAndAllCard.userzuanshi.ToString();
		Health.text = "血量存储:" + ReadyCardAndAllCard.userCangkuHealth + " 攻击存储:" +
		              ReadyCardAndAllCard.userCangkuPower;
		// userPic has the form "folder-name", and the first two '-' pieces build the Resources
		// path. For example, "a-3" loads "touxiang/a/3"; a value with no '-' makes index [1]
		// throw.
		Personpic.sprite = Resources.Load("touxiang/" + ReadyCardAndAllCard.userPic.Split('-')[0] + "/" +
		                                  ReadyCardAndAllCard.userPic.Split('-')[1], typeof(Sprite)) as Sprite;
	}

	void Update()
	{
	}

	public void hitzuanshi()
	{
		xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "购买英雄，稍后开放";
		xinxiwindow.SetActive(true);
	}

	public void reserchEnmy()
	{
		// Only the exact text is compared with the own ID, so input such as " 12" is not caught
		// here. The server also answers "4" for that case.
		if (EnmyID.GetComponent<InputField>().text == ReadyCardAndAllCard.userNoID.ToString())
		{
			xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "不能加自己";
			xinxiwindow.SetActive(true);
		}
		else
		{
			StartCoroutine(reserchEnmyfunction(EnmyID.GetComponent<InputField>().text));
		}
	}

	IEnumerator reserchEnmyfunction(string EnmyID)
	{
		WWWForm form = new WWWForm();
		form.AddField("UserUID",
			ReadyCardAndAllCard.userNoID);
		form.AddField("EnmyUID",
			EnmyID);
		//接收到POST请求
		// WWW（string url, Dictionary<string, string> postForm)获取一个新的WWW加载对象参数(URL STRING地址，post数据)
		WWW www = new WWW(enmyserchurl, form);

		// 开始发送POST请求，并等等响应
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// The first comma field is a status code: 1, 2, 3 and 4 are errors, and any other
			// value counts as success. A network error ends the coroutine without showing
			// anything.
			if (www.text.Split(',')[0] == "1")
			{
				xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "用户ID不存在";
				xinxiwindow.SetActive(true);
			}

			else if (www.text.Split(',')[0] == "2")
			{
				xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "已经是好友";
				xinxiwindow.SetActive(true);
			}
			else if (www.text.Split(',')[0] == "3")
			{
				xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "网络错误";
				xinxiwindow.SetActive(true);
			}
			else if (www.text.Split(',')[0] == "4")
			{
				xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "不能加自己";
				xinxiwindow.SetActive(true);
			}
			else
			{
				xinxiwindow.transform.Find("Content/error").gameObject.GetComponent<Text>().text = "敌人增加成功";
				xinxiwindow.SetActive(true);
				AddFriendWindow.SetActive(false);
				username.text = ReadyCardAndAllCard.userNickName; //用户名称
				// Closing first destroys the current rows, and reopening fetches the list again,
				// so the rows are not duplicated.
				openorclosedFriendList(0);
				openorclosedFriendList(1);
			}
		}
	}

	public void openshanchuwindow(int state)
	{
		buttonSound.Play();
		// State 1 opens the panel with its prompt; any other value closes it.
		if (state == 1)
		{
			shanchuwindow.transform.Find("Content/error")
				.gameObject.GetComponent<Text>()
				.text = "是否删除好友？";
			shanchuwindow.SetActive(true);
		}
		else
		{
			shanchuwindow.SetActive(false);
		}
	}

	public void openhuantouxiang(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			touxiangwindow.SetActive(true);
		}
		else
		{
			touxiangwindow.SetActive(false);
		}
	}

	public void shanchufriend()
	{
		buttonSound.Play();
		StartCoroutine(delfriends(deluserid));
	}

	//删除好友
	IEnumerator delfriends(int userid)
	{
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userNoID);
		form.AddField("emyID",
			userid);
		//接收到POST请求
		// WWW（string url, Dictionary<string, string> postForm)获取一个新的WWW加载对象参数(URL STRING地址，post数据)
		WWW www = new WWW(delfriendurl, form);
		// Logs the two IDs that were just added to the form.
		Debug.Log(ReadyCardAndAllCard.userNoID + userid);
		// 开始发送POST请求，并等等响应
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			shanchuwindow.transform.Find("Content/error")
				.gameObject.GetComponent<Text>()
				.text = "删除好友失败";
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// Only the exact reply "0" counts as failure, and any other text is treated as
			// success. Failures are written into shanchuwindow's own text, so the confirm panel
			// stays open.
			if (www.text == "0")
			{
				shanchuwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "删除好友失败";
			}
			else
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "成功删除好友";
				xinxiwindow.SetActive(true);
				shanchuwindow.SetActive(false);
				openorclosedFriendList(0);
				openorclosedFriendList(1);
			}
		}
	}

	public void openhuantouxiangNanNv(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			// State 1 shows the "nan" avatar group and hides "nv"; any other value does the
			// reverse.
			touxiangwindow.transform.Find("Image/nan").gameObject.SetActive(true);
			touxiangwindow.transform.Find("Image/nv").gameObject.SetActive(false);
		}
		else
		{
			touxiangwindow.transform.Find("Image/nv").gameObject.SetActive(true);
			touxiangwindow.transform.Find("Image/nan").gameObject.SetActive(false);
		}
	}

	public void changeNickName()
	{
		buttonSound.Play();

		// Names up to 8 characters are sent, longer ones are rejected. An empty name passes this
		// check.
		if (newnickname.GetComponent<InputField>().text.Length > 8)
		{
			xinxiwindow.transform.Find("Content/error")
				.gameObject.GetComponent<Text>()
				.text = "昵称文字数量过长，请重新修改";
			xinxiwindow.SetActive(true);
		}
		else
		{
			StartCoroutine(changeNickNamefunction(newnickname.GetComponent<InputField>().text));
		}
	}

	public void changepic(string touxiangnum)
	{
		buttonSound.Play();

		StartCoroutine(changepicfunction(touxiangnum));
		
	}

	IEnumerator changepicfunction(string touxiangnum)
	{
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userID);
		form.AddField("picnum",
			touxiangnum);
		//接收到POST请求
		WWW www = new WWW(changepicurl, form);
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// A reply starting with "0" is ignored without a message. Any other reply becomes the
			// new userPic as a whole, so it must be in the "folder-name" form used by Start.
			if (www.text.Split(',')[0] == "0")
			{
			}
			else
			{
				ReadyCardAndAllCard.userPic = www.text;
				Personpic.sprite = Resources.Load("touxiang/" + ReadyCardAndAllCard.userPic.Split('-')[0] + "/" +
				                                  ReadyCardAndAllCard.userPic.Split('-')[1], typeof(Sprite)) as Sprite;
			}
		}
	}

	public void changepass()
	{
		buttonSound.Play();
		StartCoroutine(changepassfunction(password.GetComponent<InputField>().text,
			NewPassword.GetComponent<InputField>().text));
	}

	public void closedxinxiwindow()
	{
		buttonSound.Play();
		xinxiwindow.SetActive(false);
	}

	//修改昵称
	IEnumerator changeNickNamefunction(string NickName)
	{
		//form data
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userID);
		form.AddField("NickName",
			NickName);
		//接收到POST请求
		// WWW（string url, Dictionary<string, string> postForm)获取一个新的WWW加载对象参数(URL STRING地址，post数据)
		WWW www = new WWW(nickurl, form);
		// 开始发送POST请求，并等等响应
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// A reply starting with "1" means the name is already taken. Otherwise the second
			// comma field is taken as the stored name, so a success reply must contain a comma.
			if (www.text.Split(',')[0] == "1")
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "昵称重复，请更改";
				xinxiwindow.SetActive(true);
			}
			else
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "修改昵称成功";
				xinxiwindow.SetActive(true);
				editorNickNameWindow.SetActive(false);
				ReadyCardAndAllCard.userNickName = www.text.Split(',')[1];
				username.text = ReadyCardAndAllCard.userNickName; //用户名称
			}
		}
	}

	IEnumerator changepassfunction(string passwordOld, string password)
	{
		//form data
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userID);
		form.AddField("UserPasswordOld",
			passwordOld);
		form.AddField("UserPassword",
			password);
		//接收到POST请求
		// WWW（string url, Dictionary<string, string> postForm)获取一个新的WWW加载对象参数(URL STRING地址，post数据)
		WWW www = new WWW(passwordurl, form);
		// 开始发送POST请求，并等等响应
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// The reply is compared as whole text: "2" means the old password was wrong, "1" means
			// the change failed, and anything else means success.
			if (www.text == "2")
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "原始密码输入错误";
				xinxiwindow.SetActive(true);
			}
			else if (www.text == "1")
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "修改密码失败";
				xinxiwindow.SetActive(true);
			}
			else
			{
				xinxiwindow.transform.Find("Content/error")
					.gameObject.GetComponent<Text>()
					.text = "修改密码成功";
				xinxiwindow.SetActive(true);
				editorPassword.SetActive(false);
				// 储存账户和密码
				string savemessage = password;
				StartCoroutine(saveAccountFile(savemessage));
			}
		}
	}

	IEnumerator saveAccountFile(string savemessage)
	{
		Debug.Log("执行存储");
		string path = "file://" + ScrollRectHelper.JsonPath + "zhanghao.txt";
		WWW wwwText = new WWW(path);
		yield return wwwText;
		// 判断是不是空的
		if (wwwText.text != string.Empty)
		{
			// Example: existing content "abc,old" with the new value "new" gives "abc,new". Empty
			// content leaves just the new value.
			savemessage = wwwText.text.Split(',')[0] + "," + savemessage;
		}

		string file = ScrollRectHelper.JsonPath + "zhanghao.txt";
		FileInfo fileInfo = new FileInfo(file);
		StreamWriter sw;

		// Both branches call CreateText, which creates the file or truncates it. Either way the
		// file is rewritten; only the log message differs.
		if (!fileInfo.Exists)
		{
			Debug.Log("没有创建");
			sw = fileInfo.CreateText(); //返回文件流
		}
		else
		{
			Debug.Log("有，覆盖");
			sw = fileInfo.CreateText(); //返回文件流
		}

		// On non-Windows systems, limits the file to read and write by its owner. The file exists
		// at this point because CreateText has just made it.
		if (!System.OperatingSystem.IsWindows()) File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite); //只有本人可读写
		sw.WriteLine(savemessage);
		sw.Close();
		sw.Dispose();
		// Yielding an object Unity does not recognise waits one frame. The next line then needs an
		// active object named ReadyPaixuAndAllCard, because GameObject.Find returns null
		// otherwise.
		yield return sw;
		GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");

		yield break;
	}

	// 退出游戏
	public void quiteGame()
	{
		buttonSound.Play();
		Application.Quit();
	}

	// 打开好友列表
	public void openorclosedFriendList(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			// The panel slides over 1 second to local x 310 to show it and to 510 to move it
			// aside. Rows are only built when it opens.
			FriendListWindow.transform.DOLocalMoveX(310, 1);
			StartCoroutine(ListFriends());
		}
		else
		{
			FriendListWindow.transform.DOLocalMoveX(510, 1);
			// Destroy takes effect at the end of the frame. Old rows are therefore gone before a
			// reopen's request, which starts in the same frame, can add new ones.
			for (int i = FriendGroup.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(FriendGroup.transform.GetChild(i).gameObject);
			}
		}
	}

	// 列出敌人的名字1
	IEnumerator ListFriends()
	{
		//form data
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userID);
		form.AddField("UserUID",
			ReadyCardAndAllCard.userNoID);
		//接收到POST请求
		// WWW（string url, Dictionary<string, string> postForm)获取一个新的WWW加载对象参数(URL STRING地址，post数据)
		WWW www = new WWW(listfriendurl, form);
		// 开始发送POST请求，并等等响应
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			// The reply is a list of records, each ending in '^', so the last split piece is empty
			// and Length-1 skips it. For example, "r1^r2^" splits into 3 pieces and builds 2 rows.
			for (int i = 0; i < www.text.Split('^').Length - 1; i++)
			{
				GameObject friendobj = Instantiate(Resources.Load("friendobj")) as GameObject;
				// Setting parent keeps the world transform, so the next lines reset the local
				// position and scale. Row i sits at y = 2620 - i*70, for example 2620, 2550, 2480.
				friendobj.transform.parent = FriendGroup.transform;
				friendobj.transform.localPosition = new Vector3(-60, 2620 - i * 70, 0);
				friendobj.transform.localScale = new Vector3(1f, 1f, 1f);
				friendobj.transform.Find("nickname").GetComponent<Text>().text =
					www.text.Split('^')[i].Split(',')[1].ToString();
				// Record fields [4] and [5] must be integers. The label reads "[4]/([4]+[5])", so
				// 7 and 3 display as "7/10"; a non-number throws and stops the list part-way.
				friendobj.transform.Find("winorlose").GetComponent<Text>().text = www.text.Split('^')[i].Split(',')[4]
				                                                                  .ToString()
				                                                                  + "/" + (int.Parse(
					                                                                  www.text.Split('^')[i]
						                                                                  .Split(',')[5].ToString()) +
				                                                                  int.Parse(
					                                                                  www.text.Split('^')[i]
						                                                                  .Split(',')[4].ToString()))
					                                                                  .ToString();
				friendobj.transform.Find("count").GetComponent<Text>().text =
					www.text.Split('^')[i].Split(',')[3].ToString();
				friendobj.GetComponent<Image>().sprite =
					Resources.Load("touxiang/" + www.text.Split('^')[i].Split(',')[6].ToString().Split('-')[0] + "/" +
					               www.text.Split('^')[i].Split(',')[6].ToString().Split('-')[1], typeof(Sprite)) as Sprite;
				// Field [2] becomes the row object's name, and [6] holds the picture in
				// "folder-name" form.
				friendobj.name = www.text.Split('^')[i].Split(',')[2].ToString();
				Debug.Log(www.text.Split('^')[i].Split(',')[6].ToString());
			}
		}
	}

	// 增加敌人
	public void openorclosedADDFriendList(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			AddFriendWindow.SetActive(true);
		}
		else
		{
			AddFriendWindow.SetActive(false);
		}
	}

	// 修改昵称
	public void openorclosedEditNickNameWindow(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			editorNickNameWindow.SetActive(true);
		}
		else
		{
			editorNickNameWindow.SetActive(false);
		}
	}

	// 修改密码
	public void openorclosedEditPasswordWindow(int state)
	{
		buttonSound.Play();
		if (state == 1)
		{
			editorPassword.SetActive(true);
		}
		else
		{
			editorPassword.SetActive(false);
		}
	}

	// 打开英雄排列
	public void GoHeroPX()
	{
		buttonSound.Play();
		// GameObject.Find only sees active objects. Without ReadyPaixuAndAllCard, scene 2 is
		// loaded at once; with it, matchmaking starts.
		if (!GameObject.Find("ReadyPaixuAndAllCard"))
		{
			SceneManager.LoadScene(2);
		}
		else
		{
			pipeiing();
		}
	}

	void pipeiing()
	{
		// 正在匹配中
		zhandoutiaozhuanwindow.SetActive(true);
		zhandoutiaozhuanwindow.transform.Find("NoMay/my/niackName")
			.gameObject.GetComponent<Text>().text = ReadyCardAndAllCard.userNickName;
		zhandoutiaozhuanwindow.transform.Find("NoMay/my/zhanji")
			.gameObject.GetComponent<Text>().text = "战绩：" + ReadyCardAndAllCard.userWin + "胜-"
			                                        + ReadyCardAndAllCard.userLose + "败";
		zhandoutiaozhuanwindow.transform.Find("NoMay/my/count")
			.gameObject.GetComponent<Text>().text = "怪物数量：" + ReadyCardAndAllCard.userCount;
		zhandoutiaozhuanwindow.transform.Find("NoMay/my").gameObject.GetComponent<Image>().sprite =
			Resources.Load("touxiang/" + ReadyCardAndAllCard.userPic.Split('-')[0] + "/" +
			               ReadyCardAndAllCard.userPic.Split('-')[1], typeof(Sprite)) as Sprite;
		zhandoutiaozhuanwindow.transform.Find("NoMay").gameObject.SetActive(true);
		// Starts the waiting countdown on the "NoMay/time" object with the string "30"; zhunbeiing
		// later sends "10" to the "may" group's timer.
		zhandoutiaozhuanwindow.transform.Find("NoMay/time").gameObject.SendMessage("gettime", "30");
		// The search reply drives the next step: zhunbeiing runs only after pipeidelay succeeds.
		StartCoroutine(pipeidelay());
	}

	void zhunbeiing()
	{
		zhandoutiaozhuanwindow.SetActive(true);
		zhandoutiaozhuanwindow.transform.Find("NoMay").gameObject.SetActive(false);
		// These are the same own-profile fields pipeiing filled for "NoMay", repeated for the
		// "may" group, which also shows the opponent.
		zhandoutiaozhuanwindow.transform.Find("may/my/niackName")
			.gameObject.GetComponent<Text>().text = ReadyCardAndAllCard.userNickName;
		zhandoutiaozhuanwindow.transform.Find("may/my/zhanji")
			.gameObject.GetComponent<Text>().text = "战绩：" + ReadyCardAndAllCard.userWin + "胜-"
			                                        + ReadyCardAndAllCard.userLose + "败";
		zhandoutiaozhuanwindow.transform.Find("may/my/count")
			.gameObject.GetComponent<Text>().text = "怪物数量：" + ReadyCardAndAllCard.userCount;
		zhandoutiaozhuanwindow.transform.Find("may/my").gameObject.GetComponent<Image>().sprite =
			Resources.Load("touxiang/" + ReadyCardAndAllCard.userPic.Split('-')[0] + "/" +
			               ReadyCardAndAllCard.userPic.Split('-')[1], typeof(Sprite)) as Sprite;
		zhandoutiaozhuanwindow.transform.Find("may/enmy/niackName")
			.gameObject.GetComponent<Text>().text = ReadyCardAndAllCard.enmyNickName;
		zhandoutiaozhuanwindow.transform.Find("may/enmy/zhanji")
			.gameObject.GetComponent<Text>().text = "战绩：" + ReadyCardAndAllCard.enmyWin + "胜-"
			                                        + ReadyCardAndAllCard.enmyLose + "败";
		zhandoutiaozhuanwindow.transform.Find("may/enmy/count")
			.gameObject.GetComponent<Text>().text = "怪物数量：" + ReadyCardAndAllCard.enmyCount;
		zhandoutiaozhuanwindow.transform.Find("may/enmy").gameObject.GetComponent<Image>().sprite =
			Resources.Load("touxiang/" + ReadyCardAndAllCard.enmyPic.Split('-')[0] + "/" +
			               ReadyCardAndAllCard.enmyPic.Split('-')[1], typeof(Sprite)) as Sprite;
		zhandoutiaozhuanwindow.transform.Find("may").gameObject.SetActive(true);
		zhandoutiaozhuanwindow.transform.Find("may/time").gameObject.SendMessage("gettime", "10");

		// 等待后进入战斗
		StartCoroutine(zhunbeiingdelay());
	}

	// 查找符合匹配条件的玩家
	IEnumerator pipeidelay()
	{
		//form data
		WWWForm form = new WWWForm();
		form.AddField("UserID",
			ReadyCardAndAllCard.userID);
		//接收到POST请求
		WWW www = new WWW(suijiurl, form);
		yield return www;
		// WWW是否有错误
		if (www.error != null)
		{
			Debug.Log(www.error);
			// On a network error the "NoMay" panel stays up and no further step is taken.
			yield return null;
		}
		// 没有错误的情况下继续执行
		else
		{
			Debug.Log(www.text);
			// The reply must have at least 13 comma fields. Fields 1 to 5 are name, ID, level,
			// wins and losses, field 11 is the picture and field 12 is the count; a bad number
			// makes int.Parse throw and the search stop.
			ReadyCardAndAllCard.enmyNickName = www.text.Split(',')[1];
			ReadyCardAndAllCard.enmyNoID = int.Parse(www.text.Split(',')[2]);
			ReadyCardAndAllCard.enmyLevel = int.Parse(www.text.Split(',')[3]);
			ReadyCardAndAllCard.enmyWin = int.Parse(www.text.Split(',')[4]);
			ReadyCardAndAllCard.enmyLose = int.Parse(www.text.Split(',')[5]);
			ReadyCardAndAllCard.enmyCount = int.Parse(www.text.Split(',')[12]);
			ReadyCardAndAllCard.enmyPic = www.text.Split(',')[11];
			//匹配成功，加载敌人的牌组
			GameObject.Find("ReadyPaixuAndAllCard").SendMessage("enmyGetMyNewMonsterMessage",
				www.text.Split(',')[2]);
			GameObject.Find("ReadyPaixuAndAllCard").SendMessage("enmyGetPlayerMessage", www.text.Split(',')[2]);
			// The integer overload of Range excludes the maximum, so the delay is 5 to 9 whole
			// seconds; zhunbeiingdelay waits 3 to 7.
			int sotime = UnityEngine.Random.Range(5, 10);
			yield return new WaitForSeconds(sotime);
			zhunbeiing();
		}
	}

	// 敌人牌组匹配等待
	IEnumerator zhunbeiingdelay()
	{
		int sotime = UnityEngine.Random.Range(3, 8);
		yield return new WaitForSeconds(sotime);

		// Keeps ReadyPaixuAndAllCard, which has just received the opponent's data, alive through
		// the change to scene 2.
		DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
		SceneManager.LoadScene(2);
	}

	// 打开我的英雄
	public void MyHeroScene()
	{
		buttonSound.Play();
		// Both branches load scene 4; the second also keeps ReadyPaixuAndAllCard across the load.
		if (!GameObject.Find("ReadyPaixuAndAllCard"))
		{
			SceneManager.LoadScene(4);
		}
		else
		{
			DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
			SceneManager.LoadScene(4);
		}
	}

	// 获取怪物
	public void GetMonster()
	{
		buttonSound.Play();
		// Same pattern as MyHeroScene, with scene 5.
		if (!GameObject.Find("ReadyPaixuAndAllCard"))
		{
			SceneManager.LoadScene(5);
		}
		else
		{
			DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
			SceneManager.LoadScene(5);
		}
	}

	// 删除账号
	public void clearUser()
	{
		buttonSound.Play();
		// 清空账号档
		string file = ScrollRectHelper.JsonPath + "zhanghao.txt";
		StreamWriter sw;
		FileInfo fileInfo = new FileInfo(file);
		// CreateText truncates zhanghao.txt to empty, or creates it if it is missing; nothing is
		// written before it is closed.
		sw = fileInfo.CreateText(); //返回文件流

		sw.Close();
		sw.Dispose();
		clearUser2();
	}

	void clearUser2()
	{
		buttonSound.Play();
		// The per-user file is named after userNoID and is emptied the same way, and then scene 0
		// is loaded.
		string file = ScrollRectHelper.JsonPath + ReadyCardAndAllCard.userNoID + ".txt";
		StreamWriter sw;
		FileInfo fileInfo = new FileInfo(file);
		sw = fileInfo.CreateText(); //返回文件流

		sw.Close();
		sw.Dispose();
		SceneManager.LoadScene(0);
	}
}
