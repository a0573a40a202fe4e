/*
 * Keeps the player's and the opponent's profile data in static fields that any script can read.
 * Coroutines POST a UserID form to a server endpoint and fill those fields from the reply. Monster
 * replies are stored as raw text. Player replies are comma-separated and read by field position.
 * On a request error each coroutine stops and leaves the earlier values in place.
 */
using UnityEngine;
using System.Collections;

public class ReadyCardAndAllCard : MonoBehaviour {
    /// <summary>
    /// These are static, so the values are shared across all instances and persist beyond the
    /// component that fetched them.
    /// </summary>
    public static string userNickName;

    public static int userID;
    public static int userNoID;
    public static int userLevel;
    public static int userWin;
    public static int userLose;
    public static int userHeroPower;
    public static int userHeroHealth;
    public static int userCangkuPower;
    public static int userCangkuHealth;
    public static int userzuanshi;
    public static string userPic;

    public static int userCount;

    /// <summary>
    /// Holds the whole monster reply text unparsed; nothing in this class splits it.
    /// </summary>
    public static string LoginBackMonsterValue;
    public static string ChangeMonsterValueName;

    public static string enmyNickName;

    public static int enmyID;
    public static int enmyNoID;
    public static int enmyLevel;
    public static int enmyWin;
    public static int enmyLose;
    public static int enmyCount;

    public static string enmyPic;

    public static string enmyLoginBackMonsterValue;

    /// <summary>
    /// As public fields these URLs are serialized, so values set in the Inspector replace these
    /// initial strings.
    /// </summary>
    public string ReGetMyALlMonsterMessageurl = "http://www.cardgame.example/studentpic/listmyallmonster.php";
    public string ReGetPlayerMessageurl = "http://www.cardgame.example/studentpic/listplayer.php";
    public string ReGetemyPlayerMessageurl = "http://www.cardgame.example/studentpic/listemyplayer.php";
    public string ReGelistenmyallmonster = "http://www.cardgame.example/studentpic/listenmyallmonster.php";



    public static System.Collections.ArrayList AllCardPaixu = new System.Collections.ArrayList();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void GetMyNewMonsterMessage()
    {
        StartCoroutine(IPostData());
    }

    void GetPlayerMessage()
    {
        StartCoroutine(IPostDataPlayer());
    }

    /// <summary>
    /// The string parameter hides the static int enmyID, and that static field is never assigned
    /// here. The value is only forwarded into the form.
    /// </summary>
    void enmyGetMyNewMonsterMessage(string enmyID)
    {
        StartCoroutine(enmyIPostData(enmyID));
    }

    void enmyGetPlayerMessage(string enmyID)
    {
        StartCoroutine(enmyIPostDataPlayer(enmyID));
    }

    IEnumerator enmyIPostData(string enmyID)
    {
        //post数据
        WWWForm form = new WWWForm();
        form.AddField("UserID", enmyID);

        WWW www = new WWW(ReGelistenmyallmonster, form);
        yield return www;
        // No retry is made. The static fields keep whatever they held before.
        if (www.error != null)
        {
            yield break;
        }
        enmyLoginBackMonsterValue = www.text;
        Debug.Log("敌人怪物" + enmyLoginBackMonsterValue);
    }


    IEnumerator enmyIPostDataPlayer(string enmyID)
    {
        //post数据
        WWWForm form = new WWWForm();
        form.AddField("UserID", enmyID);

        WWW www = new WWW(ReGetemyPlayerMessageurl, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        Debug.Log(www.text);
     
            // The layout read here is 1 nickname, 2 to 5 numeric stats, 11 picture and 12 count;
            // index 0 and 6 to 10 are skipped. If the reply has fewer than 13 fields or a number
            // fails to parse, the exception ends the coroutine. Fields assigned before that point
            // keep their new values.
            enmyNickName = www.text.Split(',')[1];
            enmyNoID = int.Parse(www.text.Split(',')[2]);
            enmyLevel = int.Parse(www.text.Split(',')[3]);
            enmyWin = int.Parse(www.text.Split(',')[4]);
            enmyLose = int.Parse(www.text.Split(',')[5]);
           

            enmyCount = int.Parse(www.text.Split(',')[12]);

            enmyPic = www.text.Split(',')[11];
        // This is reached only after every field has parsed, so the camera's handler can rely on
        // the opponent data being filled.
        Camera.main.SendMessage("zhunbeiing");
    }


    IEnumerator IPostData()//怪物
    {
        //post数据
        WWWForm form = new WWWForm();
        // This overload sends the int userID as its text form.
        form.AddField("UserID", userID);

        WWW www = new WWW(ReGetMyALlMonsterMessageurl, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        LoginBackMonsterValue = www.text;

        Debug.Log(LoginBackMonsterValue);
       
    }



   //人物
    IEnumerator IPostDataPlayer()
    {
        //post数据
        WWWForm form = new WWWForm();
        form.AddField("UserID", userID);

        WWW www = new WWW(ReGetPlayerMessageurl, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        Debug.Log(www.text);
        // Indices 6 to 10 carry hero and cangku power and health, then zuanshi. Index 11 is not
        // read here, so userPic stays unset.
        userNickName = www.text.Split(',')[1];
        userNoID = int.Parse(www.text.Split(',')[2]);
        userLevel = int.Parse(www.text.Split(',')[3]);
        userWin = int.Parse(www.text.Split(',')[4]);
        userLose = int.Parse(www.text.Split(',')[5]);

        userHeroPower = int.Parse(www.text.Split(',')[6]);
        userHeroHealth = int.Parse(www.text.Split(',')[7]);

        userCangkuPower = int.Parse(www.text.Split(',')[8]);
        userCangkuHealth = int.Parse(www.text.Split(',')[9]);

        userzuanshi = int.Parse(www.text.Split(',')[10]);

        // Unlike the opponent version, no message is sent once parsing finishes.
        userCount = int.Parse(www.text.Split(',')[12]);
    }

}
