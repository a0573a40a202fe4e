/*
 * Drives the hero management screen: a paged bar of monster buttons, a 3D preview of the selected
 * monster, point transfer between the warehouse pool and the selected monster, and two server
 * calls for sign-in rewards and saving attributes. The monster list is a '-'-separated string of
 * records taken from ReadyCardAndAllCard.LoginBackMonsterValue, where each record is
 * comma-separated as name, cost, power, life. CardUIClick must run before NewPowerAndHealth,
 * because it stores the target monster name in ReadyCardAndAllCard.ChangeMonsterValueName and
 * fills the current values from that monster's record. After each server round trip, the
 * persistent ReadyPaixuAndAllCard object is asked by message to reload monster and player data.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyHeroScript : MonoBehaviour {

    public GameObject MonsterInstPosition;//怪物实例化到本地的位置，把这个对象的z值传递给网上的对象做计算

    public Text NowPower;//本地战力
    public Text cangkuPower;//仓库中的战力
    public Text NowHealth;//本地血量
    public Text cangHealth;//仓库中的血量

    private string NowMonsterName;

    public AudioSource buttonSound;

    /// <summary>
    /// Cached copy of the record string. The last element after splitting on '-' is never counted,
    /// so "a,1,2,3-b,1,2,3-" counts as two records.
    /// </summary>
    private string AllCardNew;
    /// <summary>
    /// One-based page of the monster bar. It stays 0 until Start calls pressNextUIPage.
    /// </summary>
    private int pagenum = 0;
    /// <summary>
    /// Exclusive end index of the records shown on the current page.
    /// </summary>
    private int SurplusNum;
    public GameObject TurnButtonUIUp;
    public GameObject TurnButtonUIDown;

    public string changeMonsterUrl = "http://www.studentgame.example/studentpic/changemonster.php";
    public string qiandaorUrl = "http://www.studentgame.example/studentpic/qiandaorurl.php";
    public GameObject qindaocg;//签到成功
    public GameObject qiandaosb;//签到失败
    public GameObject qiandaoff;//不可签到

    private string m_info = "Nothing";

    /// <summary>
    /// Plays the click sound, then sends the name shown in the given Text to the sign-in endpoint.
    /// </summary>
    public void sendqiandao(Text monsterName) {
        buttonSound.Play();
        StartCoroutine(SendQianDaoMonster(monsterName.text));
    }
    /// <summary>
    /// Posts the monster name and user id. The reply is split on commas: field 4 is a status code,
    /// and fields 7 and 8 are the new warehouse power and health.
    /// </summary>
    IEnumerator SendQianDaoMonster(string data) {
        WWWForm form = new WWWForm();
        form.AddField("MonsterName", data);
        form.AddField("UserID", ReadyCardAndAllCard.userID);
        WWW www = new WWW(qiandaorUrl, form);
        yield return www;
        // On a network error the reply is stored and nothing is refreshed or shown.
        if (www.error != null) {
            m_info = www.error;
            yield return null;
        } else {
            m_info = www.text;
            Debug.Log(m_info);
            // Status 999 or 5 goes straight to the qiandaoff panel. Any other status first goes
            // through the chain below.
            if (m_info.Split(',')[4] != "999" && m_info.Split(',')[4] != "5") {
                // Each status from 31 to 34 shows the success panel and copies the new warehouse
                // totals into the warehouse texts. They differ only in the bonus printed: 31
                // prints +10, 32 prints +20, 33 prints +30 and 34 prints +50.
                if (m_info.Split(',')[4] == "31") {//签到成功
                    qindaocg.gameObject.SetActive(true);
                    qiandaosb.SetActive(false);
                    qiandaoff.SetActive(false);
                    qindaocg.gameObject.GetComponent<Text>().text = "签到成功获取属性\n属性点已存入仓库\n仓库属性变化：\n攻击" + m_info.Split(',')[7] + "(+10)\n血量" + m_info.Split(',')[8] + "(+10)";
                    cangkuPower.text = m_info.Split(',')[7] + "";
                    cangHealth.text = m_info.Split(',')[8] + "";
                } else if (m_info.Split(',')[4] == "32") {
                    qindaocg.gameObject.SetActive(true);
                    qindaocg.gameObject.GetComponent<Text>().text = "签到成功获取属性\n属性点已存入仓库\n仓库属性变化：\n攻击" + m_info.Split(',')[7] + "(+20)\n血量" + m_info.Split(',')[8] + "(+20)";
                    qiandaosb.SetActive(false);
                    qiandaoff.SetActive(false);
                    cangkuPower.text = m_info.Split(',')[7] + "";
                    cangHealth.text = m_info.Split(',')[8] + "";
                } else if (m_info.Split(',')[4] == "33") {
                    qindaocg.gameObject.SetActive(true);
                    qindaocg.gameObject.GetComponent<Text>().text = "签到成功获取属性\n属性点已存入仓库\n仓库属性变化：\n攻击" + m_info.Split(',')[7] + "(+30)\n血量" + m_info.Split(',')[8] + "(+30)";
                    qiandaosb.SetActive(false);
                    qiandaoff.SetActive(false);
                    cangkuPower.text = m_info.Split(',')[7] + "";
                    cangHealth.text = m_info.Split(',')[8] + "";
                } else if (m_info.Split(',')[4] == "34") {
                    qindaocg.gameObject.SetActive(true);
                    qindaocg.gameObject.GetComponent<Text>().text = "签到成功获取属性\n属性点已存入仓库\n仓库属性变化：\n攻击" + m_info.Split(',')[7] + "(+50)\n血量" + m_info.Split(',')[8] + "(+50)";
                    qiandaosb.SetActive(false);
                    qiandaoff.SetActive(false);
                    cangkuPower.text = m_info.Split(',')[7] + "";
                    cangHealth.text = m_info.Split(',')[8] + "";
                } else if (m_info.Split(',')[4] == "4") {//不可签到
                    qiandaosb.SetActive(true);
                    qindaocg.gameObject.SetActive(false);
                    qiandaoff.SetActive(false);
                } else {
                    qiandaosb.SetActive(false);
                    qindaocg.gameObject.SetActive(false);
                    qiandaoff.SetActive(true);
                }
            } else {
                qiandaosb.SetActive(false);
                qindaocg.gameObject.SetActive(false);
                qiandaoff.SetActive(true);
            }
            //刷新一下右边的怪物和左边的属性
            GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
            GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
        }
    }

    /// <summary>
    /// Asks the persistent ReadyPaixuAndAllCard object to reload data before Start reads
    /// LoginBackMonsterValue. SendMessage reports an error if no receiver exists.
    /// </summary>
    void Awake() {
        //刷新一下右边的怪物
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
    }
    // Use this for initialization
    void Start() {
        // Sets time back to normal speed. The WaitForSeconds in hiddenSuccessText runs on scaled
        // time and would never finish at scale 0.
        Time.timeScale = 1;
        AllCardNew = ReadyCardAndAllCard.LoginBackMonsterValue;
        // With pagenum at 0, this moves to page 1 when at least one record exists, then builds the
        // first page of buttons.
        pressNextUIPage();

    }

    // Update is called once per frame
    void Update() {

        //判断UI右边增加pagenum>1，则减的变亮
        if (pagenum > 1) {
            TurnButtonUIUp.GetComponent<Button>().interactable = true;
        } else {
            TurnButtonUIUp.GetComponent<Button>().interactable = false;
        }
        //判断ui右边增加后，pagenumn*8>数量，则下一页变灰
        if (pagenum * 8 < AllCardNew.Split('-').Length - 1) {
            TurnButtonUIDown.GetComponent<Button>().interactable = true;
        } else {
            TurnButtonUIDown.GetComponent<Button>().interactable = false;
        }
    }

    #region 界面右边的怪物UI，前翻页，后翻页切换按钮事件

    /// <summary>
    /// Advances at most to the last page that still has records, then rebuilds the bar.
    /// </summary>
    public void pressNextUIPage() {
        buttonSound.Play();
        if (pagenum * 8 < AllCardNew.Split('-').Length - 1) {
            pagenum = pagenum + 1;
        };
        TurnMonsterUIButton();
    }
    /// <summary>
    /// Steps back but never below page 1.
    /// </summary>
    public void pressFrontUIPage() {
        buttonSound.Play();
        if (pagenum > 1) {
            pagenum = pagenum - 1;
        } else {
            pagenum = 1;
        };
        TurnMonsterUIButton();
    }

    /// <summary>
    /// Selects a monster by its full button name. It opens the attribute panel, shows the name with
    /// the substrings "bai", "lan", "lv" and "zi" removed, and keeps the full name in the
    /// qiandao/name text and in ChangeMonsterValueName for later submits.
    /// </summary>
    public void CardUIClick(string UIButtonName) {
        GameObject.Find("MonsterSXWindow").transform.Find("NullGameObject").gameObject.SetActive(true);
        GameObject.Find("MonsterName").GetComponent<Text>().text = UIButtonName.Replace("bai", string.Empty).Replace("lan", string.Empty).Replace("lv", string.Empty).Replace("zi", string.Empty);
        GameObject.Find("MonsterSXWindow").transform.Find("NullGameObject/qiandao/name").gameObject.GetComponent<Text>().text = UIButtonName;

        ReadyCardAndAllCard.ChangeMonsterValueName = UIButtonName;//记录要改变的怪物名称

        //删除模型
        for (int i = 0; i < GameObject.Find("MyheroScenePoint").transform.childCount; i++) {
            GameObject childObj = GameObject.Find("MyheroScenePoint").transform.GetChild(i).gameObject;
            Destroy(childObj);
        };
        //实例化模型
        GameObject MonsterPrefab = Resources.Load("Monster/" + UIButtonName) as GameObject;
        // Loads the model by the same name from Resources/Monster and places it at x = -2, using
        // the y and z of MonsterInstPosition.
        GameObject MonsterInst = Instantiate(Resources.Load("Monster/" + UIButtonName), new Vector3(-2f, MonsterInstPosition.transform.position.y, MonsterInstPosition.transform.position.z), MonsterPrefab.transform.rotation) as GameObject;
        MonsterInst.transform.parent = GameObject.Find("MyheroScenePoint").transform;

        MonsterInst.AddComponent<HeroSceneTurnRoation>();
        string AllMonsterValue = ReadyCardAndAllCard.LoginBackMonsterValue;

        //查询属性
        for (int i = 0; i < AllMonsterValue.Split('-').Length; i++) {
            if (AllMonsterValue.Split('-')[i].Split(',')[0] == UIButtonName) {
                GameObject.Find("NowPowerText").GetComponent<Text>().text = AllMonsterValue.Split('-')[i].Split(',')[2];
                GameObject.Find("NowHelthText").GetComponent<Text>().text = AllMonsterValue.Split('-')[i].Split(',')[3];

                GameObject.Find("cangkuPowerText").GetComponent<Text>().text = ReadyCardAndAllCard.userCangkuPower.ToString();
                GameObject.Find("cangkuHealthText").GetComponent<Text>().text = ReadyCardAndAllCard.userCangkuHealth.ToString();
            }
        }

        //刷新我要出战的对象和我的仓库的属性，用于判断加无逻辑
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
    }

    /// <summary>
    /// Rebuilds the button bar for pagenum from a fresh copy of the record string.
    /// </summary>
    private void TurnMonsterUIButton() {
        buttonSound.Play();
        AllCardNew = ReadyCardAndAllCard.LoginBackMonsterValue;
        int j = 0;
        //清除ui
        for (int i = 0; i < GameObject.Find("MonsterUIButton").transform.childCount; i++) {
            GameObject childObj = GameObject.Find("MonsterUIButton").transform.GetChild(i).gameObject;
            Destroy(childObj);
        };
        // Caps the end index at the record count. For example, 19 records on page 3 gives
        // SurplusNum 19, so indices 16 to 18 are shown.
        if (pagenum * 8 > AllCardNew.Split('-').Length - 1) {
            SurplusNum = AllCardNew.Split('-').Length - 1;
        } else {
            SurplusNum = pagenum * 8;
        };


        for (int i = pagenum * 8 - 8; i < SurplusNum; i++) {
            GameObject MonsterButtonPrefab = Resources.Load("MyheroButton/" + AllCardNew.Split('-')[i].Split(',')[0]) as GameObject;
            GameObject MonsterButton = Instantiate(Resources.Load("MyheroButton/" + AllCardNew.Split('-')[i].Split(',')[0])) as GameObject;
            MonsterButton.transform.parent = GameObject.Find("MonsterUIButton").transform;

            MonsterButton.transform.localPosition = MonsterButtonPrefab.transform.position;
            // Buttons sit in one row, 130 units apart starting at x = -456, so slots 0 to 7 run
            // from -456 to 454. The prefab position set just above is overwritten here.
            MonsterButton.transform.localPosition = new Vector3(j * 130 - 456, -248, 0);
            MonsterButton.transform.localRotation = MonsterButtonPrefab.transform.rotation;
            MonsterButton.transform.localScale = MonsterButtonPrefab.transform.localScale;//调整比例大小

            // Labels the button with the record's cost, power and life fields.
            MonsterButton.transform.Find("Cost").GetComponentInChildren<Text>().text = AllCardNew.Split('-')[i].Split(',')[1];
            MonsterButton.transform.Find("Power").GetComponentInChildren<Text>().text = AllCardNew.Split('-')[i].Split(',')[2];
            MonsterButton.transform.Find("Life").GetComponentInChildren<Text>().text = AllCardNew.Split('-')[i].Split(',')[3];
            j++;

        };

    }

    #endregion

    #region 战力增加值和减少值事件

    //战力增加显示值
    public void PowerOnButtonPressAdd() {
        // Moves one power point from the warehouse to the monster. It refuses when the warehouse
        // text is already 0.
        buttonSound.Play();
        if (int.Parse(cangkuPower.text) - 1 < 0) {
            return;
        };

        if (NowPower == null) {
            return;
        };
        NowPower.text = (int.Parse(NowPower.text) + 1).ToString();
        cangkuPower.text = (int.Parse(cangkuPower.text) - 1).ToString();


    }
    //战力减少显示值
    public void PowerOnButtonPressMove() {
        // Moves one power point back to the warehouse. The warehouse text may not exceed the
        // stored total userCangkuPower, so only points moved in this session can return.
        buttonSound.Play();
        if (int.Parse(cangkuPower.text) + 1 > ReadyCardAndAllCard.userCangkuPower) {
            return;
        };

        NowPower.text = (int.Parse(NowPower.text) - 1).ToString();
        cangkuPower.text = (int.Parse(cangkuPower.text) + 1).ToString();


    }

    #endregion

    #region 血量增加和减少值事件
    //血量增加
    public void HealthOnButtonPressAdd() {
        // Same transfer as for power, applied to health and capped by userCangkuHealth on the way
        // back.
        buttonSound.Play();
        if (int.Parse(cangHealth.text) - 1 < 0) {
            return;
        };

        if (NowPower == null) {
            return;
        };

        NowHealth.text = (int.Parse(NowHealth.text) + 1).ToString();
        cangHealth.text = (int.Parse(cangHealth.text) - 1).ToString();
    }
    //血量减少
    public void HealthOnButtonPressMove() {
        buttonSound.Play();
        if (int.Parse(cangHealth.text) + 1 > ReadyCardAndAllCard.userCangkuHealth) {
            return;
        };

        NowHealth.text = (int.Parse(NowHealth.text) - 1).ToString();
        cangHealth.text = (int.Parse(cangHealth.text) + 1).ToString();
    }
    #endregion

    //提交属性变更
    public void NewPowerAndHealth() {
        // Parses the four displayed values and submits them for the monster chosen in CardUIClick.
        // int.Parse throws if any text is not an integer.
        buttonSound.Play();
        Debug.Log(ReadyCardAndAllCard.ChangeMonsterValueName);
        Debug.Log(NowPower.text);
        Debug.Log(NowHealth.text);
        Debug.Log(cangkuPower.text);
        Debug.Log(cangHealth.text);
        StartCoroutine(ChangeMonsterValue(ReadyCardAndAllCard.ChangeMonsterValueName, int.Parse(NowPower.text), int.Parse(NowHealth.text), int.Parse(cangkuPower.text), int.Parse(cangHealth.text)));
    }

    /// <summary>
    /// Posts the user id, monster name and the new monster and warehouse values.
    /// </summary>
    IEnumerator ChangeMonsterValue(string MonsterName, int NowPower, int NowHealth, int NowCangkuPower, int NowCangkuHealth) {
        WWWForm form = new WWWForm();
        form.AddField("UserID", ReadyCardAndAllCard.userID);
        form.AddField("MonsterName", MonsterName);
        form.AddField("NowPower", NowPower);
        form.AddField("NowHealth", NowHealth);
        form.AddField("NowCangkuPower", NowCangkuPower);
        form.AddField("NowCangkuHealth", NowCangkuHealth);
        WWW www = new WWW(changeMonsterUrl, form);
        yield return www;

        // On error the coroutine ends with no message and no refresh.
        if (www.error != null) {
            yield break;
        }
        //假提示信息
        GameObject.Find("hitokbutton").gameObject.transform.Find("jiadianok").gameObject.SetActive(true);
        Debug.Log(www.text);

        //请求完后，应该要刷新一次我的怪物，重新拍序，刷新点数
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetMyNewMonsterMessage");
        GameObject.Find("ReadyPaixuAndAllCard").SendMessage("GetPlayerMessage");
        StartCoroutine(hiddenSuccessText());
    }

    IEnumerator hiddenSuccessText() {
        yield return new WaitForSeconds(2f);
        GameObject.Find("hitokbutton").gameObject.transform.Find("jiadianok").gameObject.SetActive(false);
    }

    #region left按钮事件
    /// <summary>
    /// Keeps ReadyPaixuAndAllCard alive across the load, then switches to build index 1.
    /// </summary>
    public void left() {
        buttonSound.Play();
        DontDestroyOnLoad(GameObject.Find("ReadyPaixuAndAllCard"));
        SceneManager.LoadScene(1);
    }
    #endregion
}
