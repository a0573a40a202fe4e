/*
 * Runs one battle scene from the camera object. On start it fills both players' names, records,
 * portraits and base health bars from static data in ReadyCardAndAllCard, then starts repeating
 * timers that raise the player's power and the enemy's power. Player cards are shown eight per
 * page as buttons, and clicking one spawns a monster at the player's base. addenmypower picks
 * random enemy cards and spawns each one through npc once enough enemy power has built up. Damage
 * to either base lowers its bar, and the first bar to reach zero ends the game once, through
 * gamestate; that shows the result window and posts the outcome, while Update and LateUpdate drive
 * the clock, the button states and the camera panning and zoom.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// カメラを制御する
/// </summary>
public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// Clock parts rebuilt from timeSpend on every running frame in Update.
    /// </summary>
    private int hour;
    private int minute;
    private int second;
    private int millisecond;
    /// <summary>
    /// Seconds of play summed from Time.deltaTime while gamestate is 1; it stops growing once the
    /// game ends.
    /// </summary>
    private float timeSpend;
    public Text dotime;
    /// <summary>
    /// Side of the local player: 1 puts the player at the B_ base and Point_Blue, any other value
    /// at the R_ base and Point_Red. It is static, so it keeps its value across scene loads.
    /// </summary>
    public static int MyposIs1or2 = 1;
    public string winorloseurl = "http://game-server.example/studentpic/winorlose.php";
    public string enmyserchurl="http://game-server.example/studentpic/enmyserchurl.php";
    /// <summary>
    /// Player's card strings, each comma-separated as name, cost, power, life; read by the paging
    /// and health code.
    /// </summary>
    ArrayList myCards;
    /// <summary>
    /// Enemy cards as one string of such comma-separated entries joined by '-'.
    /// </summary>
    string npcCards;
    /// <summary>
    /// 1-based page shown in buttonGroup; it is 0 only until Start calls pressNextUIPage.
    /// </summary>
    int pagenum;
    /// <summary>
    /// Exclusive end index of the cards on the current page.
    /// </summary>
    int SurplusNum;
    public GameObject TurnButtonUIUp;
    public GameObject TurnButtonUIDown;

    GameObject Myhome;
    GameObject EnemyHome;


    public GameObject gameoverwindow;
    /// <summary>
    /// Set by CardUIClick to the tag given to the player's own monsters.
    /// </summary>
    public static string playertagIS;

    //血量UI
    public float MyhomeBloodValue;
    public float EnemyHomeBloodValue;
    //end

    #region Public变量声明

    public float moveSpeed = 0.1f;               //移动速度
    #endregion
    //头像
    public UnityEngine.UI.Image mypic;
    public UnityEngine.UI.Image enmypic;
    #region Private变量声明

    /// <summary>
    /// 是否开启相机跟随
    /// </summary>
    private bool CanCameraMove = true;          //能否开启摄像机跟随
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    #endregion
    public GameObject buttonGroup;
    public Text poweradd;
    public Text KILLadd;

    /// <summary>
    /// Current and maximum base health for both sides, summed in Start from field 3 (life) of each
    /// card.
    /// </summary>
    int mcblood;
    int ecblood;
    int mmaxblood;
    int emaxblood;
    public Text myPlayerName;
    public Text enmyPlayerName;
    public Text myPlayerWin;
    public Text myPlayerLOse;
    public Text enmyPlayerWin;
    public Text enmyPlayerLOse;
    public GameObject MyHealthBar;
    public GameObject enmyHealthBar;
    

    /// <summary>
    /// 1 while the battle runs, 0 after game over; it stops the clock and lets only the first base
    /// to fall trigger gameoverwinorlose.
    /// </summary>
    int gamestate=1;

    public void addkill() {
        int kills;
        // A failed parse leaves kills at 0, so an unreadable counter restarts at 1.
        int.TryParse(KILLadd.text, out kills);
        KILLadd.text = (kills + 1).ToString();
    }

    void Start()
    {
       

        gamestate=1;
        // Restores time after IPostData froze it to 0 at the end of a previous battle.
        Time.timeScale = 1;
        myPlayerName.text = ReadyCardAndAllCard.userNickName;
        myPlayerWin.text = ReadyCardAndAllCard.userWin.ToString();
        myPlayerLOse.text= ReadyCardAndAllCard.userLose.ToString();
        enmyPlayerName.text= ReadyCardAndAllCard.enmyNickName;
        enmyPlayerWin.text= ReadyCardAndAllCard.enmyWin.ToString();
        enmyPlayerLOse.text= ReadyCardAndAllCard.enmyLose.ToString();
        // The portrait key is split on '-' into a folder and a file name, so a key 'a-b' loads
        // touxiang/a/b as a Sprite.
        mypic.sprite = Resources.Load("touxiang/" + ReadyCardAndAllCard.userPic.Split('-')[0] + "/" + ReadyCardAndAllCard.userPic.Split('-')[1], typeof(Sprite)) as Sprite;
        enmypic.sprite = Resources.Load("touxiang/" + ReadyCardAndAllCard.enmyPic.Split('-')[0] + "/" + ReadyCardAndAllCard.enmyPic.Split('-')[1], typeof(Sprite)) as Sprite;

        if (MyposIs1or2 == 1){
            Myhome = GameObject.Find("B_Monster_Beagin");
            EnemyHome = GameObject.Find("R_Monster_Beagin");
        }else{
            Myhome = GameObject.Find("R_Monster_Beagin");
            EnemyHome = GameObject.Find("B_Monster_Beagin");
        }
        // Only z is taken from the base, so the camera starts level with the player's own base and
        // keeps its height and x.
        transform.position = new Vector3(transform.position.x,transform.position.y,Myhome.transform.position.z);

        pagenum = 0;
        npcCards = ReadyCardAndAllCard.enmyLoginBackMonsterValue;
        myCards = ReadyCardAndAllCard.AllCardPaixu;

        Debug.Log(npcCards);
        Debug.Log(myCards.Count);

        // Stops before the last '-' segment; each entry's field 3 adds to both the enemy's maximum
        // and current health.
        for (int j = 0; j < npcCards.Split('-').Length-1; j++) {
            Debug.Log(npcCards.Split('-')[j]);
            emaxblood += int.Parse(npcCards.Split('-')[j].Split(',')[3]);
            ecblood += int.Parse(npcCards.Split('-')[j].Split(',')[3]);
        }
        for (int i = 0; i < myCards.Count; i++) {
            Debug.Log(myCards[i]);
            mmaxblood += int.Parse(myCards[i].ToString().Split(',')[3]);
            mcblood += int.Parse(myCards[i].ToString().Split(',')[3]);
        }

        // Bars start full, with current equal to maximum for both sides.
        MyHealthBar.GetComponent<UIUnitFrame_Bar>().SetMaxValue(mmaxblood);
        MyHealthBar.GetComponent<UIUnitFrame_Bar>().SetValue(mcblood);
        enmyHealthBar.GetComponent<UIUnitFrame_Bar>().SetMaxValue(emaxblood);
        enmyHealthBar.GetComponent<UIUnitFrame_Bar>().SetValue(ecblood);

        // Player power rises by one every 0.3 s and enemy power every 0.5 s; both begin at once.
        InvokeRepeating("addpower",0,0.3f);
        InvokeRepeating("addenmypower",0,0.5f);
        // Moves pagenum from 0 to 1 and builds the first page of card buttons.
        pressNextUIPage();
        StartCoroutine(reserchEnmyfunction(ReadyCardAndAllCard.enmyNoID));
    }
    IEnumerator reserchEnmyfunction(int EnmyID) {
        WWWForm form = new WWWForm();
        form.AddField("UserUID",ReadyCardAndAllCard.userNoID);
        form.AddField("EnmyUID",EnmyID);
        WWW www = new WWW(enmyserchurl, form);
        yield return www;
        // On error the coroutine just ends; a reply is only logged and not used further.
        if (www.error != null)
        {
            yield return null;
        }
        else
        {
            UnityEngine.Debug.Log(www.text);
        }
    }
    public void removemyblood(int value) {
        
        // The bar's value is read back after subtracting, so the zero check below sees whatever
        // SetValue stored.
        MyHealthBar.GetComponent<UIUnitFrame_Bar>().SetValue(MyHealthBar.GetComponent<UIUnitFrame_Bar>().value - value);
        if (MyHealthBar.GetComponent<UIUnitFrame_Bar>().value == 0) {
            // Spawns the base explosion at the player's own point: Point_Blue for side 1,
            // Point_Red otherwise.
            UnityEngine.Object.Instantiate(Resources.Load("FX/HomeBoom"), GameObject.Find(MyposIs1or2 == 1 ? "Point_Blue" : "Point_Red").transform.position, GameObject.Find(MyposIs1or2 == 1 ? "Point_Blue" : "Point_Red").transform.rotation);
            // gamestate makes game over run once, even if later hits land while the bar stays at
            // zero; state 2 shows the loss view.
            if (gamestate==1)
            {
                gamestate = 0;
                gameoverwinorlose(2);
            }
            Debug.Log("********自己基地挂了*********");

        }
    }
    public void removeenmyblood(int value)
    {
        
        enmyHealthBar.GetComponent<UIUnitFrame_Bar>().SetValue(enmyHealthBar.GetComponent<UIUnitFrame_Bar>().value - value);
        if (enmyHealthBar.GetComponent<UIUnitFrame_Bar>().value == 0)
        {
            // The enemy's point is the opposite colour from the player's; state 1 below shows the
            // win view.
            UnityEngine.Object.Instantiate(Resources.Load("FX/HomeBoom"), GameObject.Find(MyposIs1or2 == 1 ? "Point_Red" : "Point_Blue").transform.position, GameObject.Find(MyposIs1or2 == 1 ? "Point_Red" : "Point_Blue").transform.rotation);
            if (gamestate==1)
            {

                gamestate = 0;
                gameoverwinorlose(1);
            }
            Debug.Log("********敌人基地挂了*********");
        }
    }

    /// <summary>
    /// Posts the reward and the result (1 win, 0 loss) for the current user. Both branches set
    /// Time.timeScale to 0, freezing the scene once the server answers or fails. Only success asks
    /// the ReadyPaixuAndAllCard object to reload monsters and player data.
    /// </summary>
    IEnumerator IPostData(int addPower, int addHealth, int winorlose)
    {
        WWWForm form = new WWWForm();

        form.AddField("addPower",addPower);
        form.AddField("addHealth",addHealth);
     
        form.AddField("UserID",ReadyCardAndAllCard.userID);
        form.AddField("winorlose",winorlose);
        WWW www = new WWW(winorloseurl, form);
        yield return www;
        if (www.error != null)
        {
            m_info = www.error;
            Time.timeScale = 0;
            yield return null;
        }
        else
        {
            m_info = www.text;
            Debug.Log(m_info);
            GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
            GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
            Time.timeScale = 0;
        }
    }

    private string m_info = string.Empty;

    /// <summary>
    /// Enemy spending power, starting at 30 and raised by addenmypower; npc subtracts the cost of
    /// each card it spawns.
    /// </summary>
    int enmyPoweradd=30;
    void addenmypower() {
        enmyPoweradd++;
        // 99999 marks that no enemy card is chosen. Random.Range with ints excludes the upper
        // bound, so any '-' segment can be picked, including an empty last one.
        if (enmyxuanzhong == 99999)
        {
            enmyxuanzhong = UnityEngine.Random.Range(0, npcCards.Split('-').Length);
            Debug.Log("敌人的随机怪物是空的，所以指定一个怪物的位置" + enmyxuanzhong + "总长度" + npcCards.Split('-').Length +
                      "怪物资料" + npcCards.Split('-')[enmyxuanzhong]);
        }
        else { // 随机怪物是有的
            // An empty pick is dropped here, and a new card is drawn on the next tick.
            if (npcCards.Split('-')[enmyxuanzhong].Length > 0)
            {
                // Needs power strictly above the cost. Example: with power 30 and cost 40, the
                // first tick makes 31 and picks, and the card spawns on the tick that reaches 41,
                // leaving 1.
                if (enmyPoweradd > int.Parse(npcCards.Split('-')[enmyxuanzhong].Split(',')[1]))
                {
                    enmyxuanzhongName = npcCards.Split('-')[enmyxuanzhong].Split(',')[0];//随机怪物的名字
                    Debug.Log("随机怪物是" + enmyxuanzhongName + "消耗点数" + int.Parse(npcCards.Split('-')[enmyxuanzhong].Split(',')[1]));
                    npc(enmyxuanzhongName, enmyxuanzhong);
                }
                else
                {
                    Debug.Log("等待随机怪物点数够发出的" + enmyxuanzhongName + int.Parse(npcCards.Split('-')[enmyxuanzhong].Split(',')[1]));
                }
            }
            else
            {
                enmyxuanzhong = 99999;
            }

        }
    }
    /// <summary>
    /// state 1 fills the Win panel and any other value fills the lose panel, then the window opens.
    /// </summary>
    void gameoverwinorlose(int state) {
        if (state == 1)
        {
            // A win shows attack and health bonuses equal to the kill count and points of twice
            // that. For example, 5 kills give +5/+5 and 10 points, and (5, 5, 1) is posted.
            gameoverwindow.transform.Find("Content/Win/gongjiandxue").gameObject.GetComponent<Text>().text = "攻击+：" + KILLadd.text + "    血量+：" + KILLadd.text;
            gameoverwindow.transform.Find("Content/Win/dianshu").gameObject.GetComponent<Text>().text = (int.Parse(KILLadd.text) * 2).ToString();
            gameoverwindow.transform.Find("Content/Win/Stats/Swords/Text").gameObject.GetComponent<Text>().text = KILLadd.text;
            gameoverwindow.transform.Find("Content/Win/Stats/Timer/Text").gameObject.GetComponent<Text>().text = dotime.text;
            gameoverwindow.transform.Find("Content/Win").gameObject.SetActive(true);


        
            StartCoroutine(IPostData(int.Parse(KILLadd.text), int.Parse(KILLadd.text), 1));
        }
        else {
            // A loss halves the kills with integer division: 5 kills give +2/+2, the points show
            // 5, and (2, 2, 0) is posted.
            gameoverwindow.transform.Find("Content/lose/gongjiandxue").gameObject.GetComponent<Text>().text = "攻击+：" + (int.Parse(KILLadd.text)/2) + "    血量+：" + (int.Parse(KILLadd.text) / 2);
            gameoverwindow.transform.Find("Content/lose/dianshu").gameObject.GetComponent<Text>().text = KILLadd.text;
            gameoverwindow.transform.Find("Content/lose/Stats/Swords/Text").gameObject.GetComponent<Text>().text = KILLadd.text;
            gameoverwindow.transform.Find("Content/lose/Stats/Timer/Text").gameObject.GetComponent<Text>().text = dotime.text;
            gameoverwindow.transform.Find("Content/lose").gameObject.SetActive(true);
            StartCoroutine(IPostData(int.Parse(KILLadd.text) / 2, int.Parse(KILLadd.text) / 2, 0));
        }
        gameoverwindow.gameObject.SetActive(true);
    }
    void addpower() {
        poweradd.text = (int.Parse(poweradd.text) + 1).ToString();
    }
    /// <summary>
    /// Index of the enemy's chosen card in npcCards, or the 99999 sentinel.
    /// </summary>
    int enmyxuanzhong=99999;
    string enmyxuanzhongName;
    void npc(string monsterName,int index)
    {
        // Pays the card's cost from enemy power before spawning.
        enmyPoweradd = enmyPoweradd - int.Parse(npcCards.Split('-')[index].Split(',')[1]);
        string enemyTag;
        string monsterTag;
        string homePoint;
        string enemyHomePoint;
        // Tags mirror CardUIClick: with the player on side 1, the enemy monster takes Player2,
        // starts from Point_Red and targets Point_Blue.
        if (MyposIs1or2 == 1)
        {
            enemyTag = "Player1";
            monsterTag = "Player2";
            homePoint = "Point_Red";
            enemyHomePoint = "Point_Blue";
        }
        else {
            enemyTag = "Player2";
            monsterTag = "Player1";
            homePoint = "Point_Blue";
            enemyHomePoint = "Point_Red";
        }
        // The body runs once, for i = 1.
        for (int i = 1; i < 2; i++)
        {
            GameObject prefab = Resources.Load("Monster/" + monsterName) as GameObject;
            // The enemy monster spawns at the enemy base and faces the player's base.
            GameObject monster = UnityEngine.Object.Instantiate(Resources.Load("Monster/" + monsterName), EnemyHome.transform.position, prefab.transform.rotation) as GameObject;
            monster.transform.LookAt(Myhome.transform);
            // Appends the current frame's delta time to the clone's name.
            monster.name += Time.deltaTime;
            // The monster receives "power,life" from fields 2 and 3, then its own tag, home point,
            // enemy tag and enemy home point as one '-'-joined string.
            monster.SendMessage("GetMonsterBloodAndLifeAndSoOn", npcCards.Split('-')[index].Split(',')[2] + "," + npcCards.Split('-')[index].Split(',')[3]);
            monster.SendMessage("ReciveValueAfterInst", monsterTag + "-" + homePoint + "-" + enemyTag + "-" + enemyHomePoint);
            
            // Clears the pick so the next addenmypower tick draws a fresh card.
            enmyxuanzhong = 99999;
        }
    }
    public void pressNextUIPage() {
        // Advances only while cards remain past this page. With 19 cards, page 1 holds 0-7, page 2
        // holds 8-15 and page 3 holds 16-18. From page 3 no further page opens, because 24 is not
        // below 19.
        if (pagenum * 8 < myCards.Count)
        {
            pagenum++;
        }
        TurnMonsterUIButton();
    }
    public void pressFrontUIPage() {
        // Never goes below page 1.
        if (pagenum > 1)
        {
            pagenum--;
        }
        else {
            pagenum = 1;
        }
        TurnMonsterUIButton();
    }
    void TurnMonsterUIButton() {
        int no = 0;
        // Destroy is deferred until the end of the frame, so childCount stays fixed while this
        // loop removes the old buttons.
        for (int j = 0; j < buttonGroup.transform.childCount; j++)
        {
            GameObject button = buttonGroup.transform.GetChild(j).gameObject;
            Destroy(button);
        }
        // Caps the last page at the card count; for 19 cards on page 3, SurplusNum is 19.
        if (pagenum * 8 > myCards.Count)
        {
            SurplusNum = myCards.Count;
        }
        else {
            SurplusNum = pagenum * 8;
        }
        for (int i = pagenum * 8 - 8; i < SurplusNum; i++)
        {
            GameObject button = Resources.Load("Button/" + myCards[i].ToString().Split(',')[0]) as GameObject;
            GameObject card = UnityEngine.Object.Instantiate(Resources.Load("Button/" + myCards[i].ToString().Split(',')[0])) as GameObject;
            card.transform.parent = buttonGroup.transform;
            card.transform.localPosition = button.transform.position;
            // Slot x is no * 130 - 456 on a fixed row at y -248, so the eight buttons sit at -456,
            // -326 … 454. This overrides the prefab position set on the line above.
            card.transform.localPosition = new Vector3( no * 130 - 456, -248, 0);
            card.transform.localRotation = button.transform.rotation;
            card.transform.localScale = button.transform.localScale;
            // The Cost, Power and Life labels show fields 1, 2 and 3; Update later compares the
            // Cost label against current power.
            card.transform.Find("Cost").GetComponentInChildren<Text>().text = myCards[i].ToString().Split(',')[1];
            card.transform.Find("Power").GetComponentInChildren<Text>().text = myCards[i].ToString().Split(',')[2];
            card.transform.Find("Life").GetComponentInChildren<Text>().text = myCards[i].ToString().Split(',')[3];
            // Renames the clone to the bare card name, dropping the "(Clone)" suffix Instantiate
            // adds.
            card.name = myCards[i].ToString().Split(',')[0];
            Debug.Log(myCards[i].ToString().Split(',')[1]);
            Debug.Log("@@@@@í" + myCards.Count);
            no++;
        }
    }

    /// <summary>
    /// Spawns the named monster at the player's base, facing the enemy base. Each entry of
    /// AllCardPaixu with this name deducts its cost from the powervalue text and sends its stats,
    /// so a name listed twice is paid for and applied twice.
    /// </summary>
    public void CardUIClick(String UIButtonName)
    {
        GameObject myBase;
        GameObject enemyBase;
        string homePoint;
        string enemyHomePoint;
        string enemyTag;
        string monsterTag;
        // Side 1 uses the blue base, Point_Blue and tag Player1; otherwise it uses the red base,
        // Point_Red and Player2.
        if (MyposIs1or2 == 1){
            myBase = GameObject.Find("B_Monster_Beagin");
            enemyBase = GameObject.Find("R_Monster_Beagin");
            monsterTag = "Player1";
            enemyTag = "Player2";
            homePoint = "Point_Blue";
            enemyHomePoint = "Point_Red";
            playertagIS = "Player1";
        }
        else {
            myBase = GameObject.Find("R_Monster_Beagin");
            enemyBase= GameObject.Find("B_Monster_Beagin");
            monsterTag = "Player2";
            enemyTag = "Player1";
            homePoint = "Point_Red";
            enemyHomePoint = "Point_Blue";
            playertagIS = "Player2";
        }
        
        GameObject prefab = Resources.Load("Monster/"+UIButtonName) as GameObject;
        GameObject monster = UnityEngine.Object.Instantiate(Resources.Load("Monster/" + UIButtonName), myBase.transform.position, prefab.transform.rotation) as GameObject;
        monster.name += Time.deltaTime;
        monster.transform.LookAt(enemyBase.transform);
        Debug.Log("@@@@@í" + ReadyCardAndAllCard.AllCardPaixu.Count);
        for (int j = 0; j < ReadyCardAndAllCard.AllCardPaixu.Count; j++)
        {
            Debug.Log("#####" + ReadyCardAndAllCard.AllCardPaixu[j].ToString().Split(',')[0]);
            if (UIButtonName == ReadyCardAndAllCard.AllCardPaixu[j].ToString().Split(',')[0])
            {
                GameObject.Find("powervalue").GetComponent<Text>().text = (int.Parse(GameObject.Find("powervalue").GetComponent<Text>().text) - int.Parse(ReadyCardAndAllCard.AllCardPaixu[j].ToString().Split(',')[1])).ToString();

                monster.SendMessage("GetMonsterBloodAndLifeAndSoOn", ReadyCardAndAllCard.AllCardPaixu[j].ToString().Split(',')[2] + "," + ReadyCardAndAllCard.AllCardPaixu[j].ToString().Split(',')[3]);
                monster.SendMessage("ReciveValueAfterInst", monsterTag + "-" + homePoint + "-" + enemyTag + "-" + enemyHomePoint);
            }
        }
        
    }
    // Update is called once per frame
    void Update()
	{
        // Example: timeSpend 3725.4 gives hour 1, minute 2 and second 5, shown as 01:02:05.
        if (gamestate == 1)
        {
        
            timeSpend += Time.deltaTime;
            hour = (int)timeSpend / 3600;
            minute = ((int)timeSpend - hour * 3600) / 60;
            second = (int)timeSpend - hour * 3600 - minute * 60;
            dotime.text = String.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        else {
        
        }

        // Applies the pinch zoom from LateUpdate; startingDistance is the field of view in
        // degrees.
        GetComponent<Camera>().fieldOfView = startingDistance;
        // Previous is enabled past page 1, and Next while cards remain beyond this page, matching
        // the tests in pressFrontUIPage and pressNextUIPage.
        if (pagenum > 1)
        {
            TurnButtonUIUp.GetComponent<Button>().interactable=true;
        }
        else {
            TurnButtonUIUp.GetComponent<Button>().interactable = false;
        }
        if (pagenum * 8 < myCards.Count)
        {
            TurnButtonUIDown.GetComponent<Button>().interactable = true;
        }
        else {
            TurnButtonUIDown.GetComponent<Button>().interactable = false;
        }
        for (int i = 0; i < buttonGroup.transform.childCount; i++)// 判断权利的点数是否到消耗的点数，不能的话就鞥按钮
        {
            // A card button is enabled only when current power is at least its Cost label.
            if (int.Parse(poweradd.text) < int.Parse(buttonGroup.transform.GetChild(i).gameObject.transform.Find("Cost").gameObject.GetComponent<Text>().text))
            {
                buttonGroup.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
            }
            else {
                buttonGroup.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
            }
        }
    }
    // Is called after update
    void LateUpdate()
    {
        // Within 10 pixels of the left edge, the camera moves toward negative z at 60 units per
        // second. The bound is checked before moving, so z can pass -55 by one frame's step.
        if (Input.mousePosition.x <= 10)
        {
            float humanoz = transform.position.z;
            humanoz -= 60 * Time.deltaTime;
            if (transform.position.z >= -55)
            {
                transform.position = new Vector3(transform.position.x,transform.position.y,humanoz);
            }

        }
        // The right edge works the same way toward positive z, with the check at 32.
        if (Input.mousePosition.x >= Screen.width - 10)
        {
            float humanoz = transform.position.z;
            humanoz += 60 * Time.deltaTime;
            if (transform.position.z <= 32)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, humanoz);
            }
        }


        if (CanCameraMove)
        {
            #region 调整视野大小
            //滑鼠向前滾动，視野變小
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                // This local zoomSpeed hides the public field of the same name, which only the
                // pinch code uses.
                float zoomSpeed = 0.5f;
                Vector3 movement = transform.forward * zoomSpeed * Input.GetAxis("Mouse ScrollWheel") ;
                //限制视野边界
                if (transform.position.x < 3)
                    {
                        transform.position = new Vector3(3, 15, transform.position.z);

               
                     //开始处向后滚动无效果
                    if (movement.x > 0)
                    {
                        Camera.main.transform.position += movement;
                    }
                }else if (transform.position.x >16) {

                    transform.position = new Vector3(16.001f, 30, transform.position.z);
                    //终极处向前滚动无效果
                    if (movement.x < 0 )
                    {
                        Camera.main.transform.position += movement;
                    }
                }
                else
                {//视野变小
                    Camera.main.transform.position += movement;
                }
            }
            #endregion
            //如果没有手指触摸则直接退出
            if (Input.touchCount <= 0)
            {//touchCount 手指触摸次数
                return;
            }

            //单指滑屏
            if (Input.touchCount == 1)
            {

                // An out-of-range z is clamped back to -55 or 32 on this move instead of panning.
                // In range, the camera pans along its local x against the finger's x motion,
                // scaled by 5 and delta time.
                if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    //视野边界停止移动
                    if (transform.position.z < -55)
                    {
                    


                        transform.position = new Vector3(transform.position.x, transform.position.y, -55);
                    }else if ( transform.position.z >32){
                        transform.position = new Vector3(transform.position.x, transform.position.y, 32);
                    }
                    else
                    {
                        //视野平行移动
                        transform.Translate(new Vector3(-Input.touches[0].deltaPosition.x * Time.deltaTime * 5, 0, 0));
                    }
                }
            }
            //两指触摸
            else if (Input.touchCount > 1)
            {
                // Compares the finger spacing with the positions saved on the previous moved
                // frame. Those start at zero, so the first pinch compares against the origin.
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {

                    Vector2 tempPosition1 = Input.GetTouch(0).position;
                    Vector2 tempPosition2 = Input.GetTouch(1).position;
                    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2))
                    {
                        //放大手势
                        if (startingDistance > maxDistance)
                        {
                            startingDistance = maxDistance;
                        }
                        else
                        {
                            startingDistance += Time.deltaTime * zoomSpeed;
                        }
                    }
                    else
                    {
                        //缩小手势
                        if (startingDistance < minDistance)
                        {
                            startingDistance = minDistance;
                        }
                        else
                        {
                            startingDistance -= Time.deltaTime * zoomSpeed;

                        }
                    }
                    oldPosition1 = tempPosition1;
                    oldPosition2 = tempPosition2;
                }
            }
        }
    }
    /// <summary>
    /// Field of view applied in Update, kept near the range minDistance to maxDistance by the pinch
    /// code.
    /// </summary>
    public float startingDistance = 50f;    //开始视野大小
    public float maxDistance = 50f;          //最大视野大小
    public float minDistance = 20f;           //最小视野大小
    public float zoomSpeed = 30f;            //视野大小转变速度
    /// <summary>
    /// 重新開始
    /// </summary>
    public void ResetGame()
    {
        // Keeps the ReadyPaixuAndAllCard object alive across the load, since IPostData sends
        // refresh messages to it. ResetGame loads build index 3 and BackPx loads index 1.
        UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
        SceneManager.LoadScene(3);
    }
    public void BackPx()
    {
        UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
        SceneManager.LoadScene(1);
    }


    /// <summary>
    /// Returns true when the distance between the two fingers did not grow since the last frame,
    /// and false when it grew. The caller raises startingDistance on true and lowers it on false.
    /// </summary>
    bool isEnlarge(Vector2 op1, Vector2 op2, Vector2 tp1, Vector2 tp2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
        float leng1 = Mathf.Sqrt((op1.x - op2.x) * (op1.x - op2.x) + (op1.y - op2.y) * (op1.y - op2.y));
        float leng2 = Mathf.Sqrt((tp1.x - tp2.x) * (tp1.x - tp2.x) + (tp1.y - tp2.y) * (tp1.y - tp2.y));
        if (leng1 < leng2)
        {
            //放大手势
            return false;
        }
        else
        {

            return true;

        }
    }
}
