/*
 * Runs the login screen. Start makes sure exactly one persistent "ReadyPaixuAndAllCard" object
 * exists and tries to log in again with the saved account file. Login and registration post the
 * name and password. Reply "0" shows the matching error panel, and any other reply is parsed as
 * comma-separated profile fields into the static fields of ReadyCardAndAllCard. saveAccountFile
 * then writes "name,password", sends a refresh message and loads scene 1 while keeping the shared
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;
using UnityEngine.SceneManagement;

public class IndexScript : MonoBehaviour
{
	public GameObject loginwindow;
	public GameObject Username;
	public GameObject Password;
	public GameObject ErrorWindow;
	private ArrayList AR;
	public string url = "https://www.game-server.example/studentpic/login.php";
	public string regsiterurl = "https://www.game-server.example/studentpic/register.php";
	// Use this for initialization
	void Start ()
	{
		Screen.SetResolution (1280, 720, false);
		Time.timeScale = 1f;
		// The shared object survives scene loads, so it is created from Resources only when it is
		// absent. This avoids duplicates when returning to this scene.
		if (!GameObject.Find ("ReadyPaixuAndAllCard")) {
			var temp = Instantiate (Resources.Load ("ReadyPaixuAndAllCard")) as GameObject; 
			temp.name = "ReadyPaixuAndAllCard";
		}
		StartCoroutine(loadloginmessage());
	}

	void Update ()
	{

	}
	public void BegainGame ()
	{
		SceneManager.LoadScene (1);
	}
	public void openLoginWindow(){
		loginwindow.SetActive(true);
	}
	public void closedLoginwindow(){
		loginwindow.SetActive(false);
	}
	public void LoginButton ()
	{
		StartCoroutine (IPostData (Username.GetComponent<InputField> ().text, Password.GetComponent<InputField> ().text));
	}
	public void closeErrorWindow(){
		ErrorWindow.SetActive(false);
	}
	public void RegButton ()
	{
		StartCoroutine (RegIPostData (Username.GetComponent<InputField> ().text, Password.GetComponent<InputField> ().text));
	}
	IEnumerator IPostData (string username,string password)
	{
		Debug.Log (username);
		WWWForm form = new WWWForm ();
		form.AddField ("UserName", username);
		form.AddField ("UserPassword", password);
		WWW www = new WWW (url, form);
		yield return www;
		// On a network error nothing is shown and the coroutine ends.
		if (www.error != null) {
			yield return null;
		} else {
			Debug.Log (www.text);
			if (www.text == "0") {
				ErrorWindow.SetActive(true);
				ErrorWindow.transform.Find("Content/error").gameObject.SetActive(true);
				ErrorWindow.transform.Find("Content/regerror").gameObject.SetActive(false);
			} else {
				// Login reads fields 0 to 5 and 8 to 12 and skips fields 6 and 7. A non-numeric
				// field makes int.Parse throw, which stops the coroutine before the account is
				// saved.
				ReadyCardAndAllCard.userID = int.Parse (www.text.Split (',') [0]);
				ReadyCardAndAllCard.userNickName = www.text.Split (',') [1];
				ReadyCardAndAllCard.userNoID = int.Parse (www.text.Split (',') [2]);
				ReadyCardAndAllCard.userLevel = int.Parse (www.text.Split (',') [3]);
				ReadyCardAndAllCard.userWin = int.Parse (www.text.Split (',') [4]);
				ReadyCardAndAllCard.userLose = int.Parse (www.text.Split (',') [5]);
				ReadyCardAndAllCard.userCangkuPower = int.Parse (www.text.Split (',') [8]);
				ReadyCardAndAllCard.userCangkuHealth = int.Parse (www.text.Split (',') [9]);
				ReadyCardAndAllCard.userzuanshi = int.Parse (www.text.Split (',') [10]);
				ReadyCardAndAllCard.userPic = www.text.Split (',') [11];
				ReadyCardAndAllCard.userCount = int.Parse (www.text.Split (',') [12]);
				Debug.Log("登录成功");
				StartCoroutine (saveAccountFile (username + "," + password));  

			}
		}
	}
	IEnumerator RegIPostData (string username,string password)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("UserName", username);
		form.AddField ("UserPassword", password);
		WWW www = new WWW (regsiterurl, form);
		yield return www;
		if (www.error != null) {
			yield return null;
		} else {
			Debug.Log (www.text);
			if (www.text == "0") {
				ErrorWindow.SetActive(true);
				ErrorWindow.transform.Find("Content/error").gameObject.SetActive(false);
				ErrorWindow.transform.Find("Content/regerror").gameObject.SetActive(true);
			} else {
				ReadyCardAndAllCard.userID = int.Parse (www.text.Split (',') [0]);
				ReadyCardAndAllCard.userNickName = www.text.Split (',') [1];
				ReadyCardAndAllCard.userNoID = int.Parse (www.text.Split (',') [2]);
				ReadyCardAndAllCard.userLevel = int.Parse (www.text.Split (',') [3]);
				ReadyCardAndAllCard.userWin = int.Parse (www.text.Split (',') [4]);
				ReadyCardAndAllCard.userLose = int.Parse (www.text.Split (',') [5]);
				ReadyCardAndAllCard.userHeroPower = int.Parse (www.text.Split (',') [6]);
				ReadyCardAndAllCard.userHeroHealth = int.Parse (www.text.Split (',') [7]);
				ReadyCardAndAllCard.userCangkuPower = int.Parse (www.text.Split (',') [8]);
				ReadyCardAndAllCard.userCangkuHealth = int.Parse (www.text.Split (',') [9]);
				ReadyCardAndAllCard.userzuanshi = int.Parse (www.text.Split (',') [10]);
				ReadyCardAndAllCard.userPic = www.text.Split (',') [11];
				// Registration reads fields 0 to 11 and starts userCount at 0 instead of reading
				// field 12.
				ReadyCardAndAllCard.userCount = 0;
				Debug.Log("注册成功");
				StartCoroutine (saveAccountFile (username + "," + password));  
			}
		}
	}
	IEnumerator saveAccountFile(string savemessage){
		// Needs a Text object named "debug" in the scene.
		GameObject.Find("debug").GetComponent<Text>().text = "执行存储";
		Debug.Log("执行存储");
		string file = ScrollRectHelper.JsonPath + "zhanghao.txt";
		GameObject.Find("debug").GetComponent<Text>().text = file;
		FileInfo t = new FileInfo (file);
		StreamWriter sw;
		// Both branches call CreateText, which creates the file or overwrites an existing one.
		if (!t.Exists) {
			Debug.Log("没有创建");
			sw = t.CreateText ();
		} else {
			Debug.Log("有，覆盖");
			sw = t.CreateText ();
		}
		// On systems other than Windows, limits the file to owner read and write.
		if (!OperatingSystem.IsWindows ()) File.SetUnixFileMode (file, UnixFileMode.UserRead | UnixFileMode.UserWrite); //只有本人可读写
		sw.WriteLine (savemessage);    //以行的形式写入信息  
		sw.Close ();//关闭流  
		sw.Dispose (); //销毁流
		// Waits one frame after the stream is closed. Then it asks the shared object to refresh
		// and loads scene 1.
		yield return sw;
		GameObject.Find ("ReadyPaixuAndAllCard").SendMessage ("GetMyNewMonsterMessage");
		DontDestroyOnLoad (GameObject.Find ("ReadyPaixuAndAllCard"));
		SceneManager.LoadScene (1);
	}
	IEnumerator loadloginmessage(){
		string path = "file://" + ScrollRectHelper.JsonPath + "zhanghao.txt";
		WWW wwwText = new WWW (path);
		yield return wwwText;
		Debug.Log (wwwText.text.Split (',') [0]);
		// A file with empty content skips auto-login.
		if(wwwText.text != string.Empty){
			// WriteLine added a line ending, so it is trimmed from the password and newlines are
			// removed from the name. A name or password containing a comma would be split at it.
			StartCoroutine (IPostData (wwwText.text.Split (',') [0].Replace("\n",string.Empty), wwwText.text.Split (',') [1].TrimEnd('\r', '\n')));
		}
	}
}
