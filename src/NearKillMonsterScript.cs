/*
 * Controls one melee unit in battle: it chooses the nearest object carrying the enemy tag, walks
 * to it with a NavMeshAgent, and deals damage through delayed BeHit messages. Setup comes in
 * through two string messages: one sets attack and health, and one sets its own tag, its base and
 * the enemy tag and base. Health lives in the Blood slider, and BloodValue is copied from it so
 * attackers can read whether this unit is alive. In the MyHero and zbar scenes the script turns
 * itself off, so the unit is only a display model.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Near kill monster script.近身单位
/// </summary>
public class NearKillMonsterScript : MonoBehaviour {

    /// <summary>
    /// Begain str value.攻击力
    /// </summary>
    public float BegainStrValue = 10f;
    /// <summary>
    /// Blood value.血量
    /// </summary>
    public float BloodValue = 100f;
    /// <summary>
    /// Enemy home.敌方基地
    /// </summary>
    public GameObject EnemyHome;
    /// <summary>
    /// Enemy game object.敌方要攻击的单位
    /// </summary>
    public GameObject EnemyGameObject;
    /// <summary>
    /// The blood.血条
    /// </summary>
    public GameObject Blood;
    /// <summary>
    /// Home.己方基地
    /// </summary>
    public GameObject Home;
    /// <summary>
    /// player tag.己方标签
    /// </summary>
    public string playerTag;
    /// <summary>
    /// Enemy player tag.敌方标签
    /// </summary>
    public string EnemyPlayerTag;
    /// <summary>
    /// My state.
    /// </summary>
    private int mystate = 1;
    /// <summary>
    /// Hit sound.
    /// </summary>
    public AudioSource HitSound;
    /// <summary>
    /// The enemylist.敌人集合
    /// </summary>
    GameObject[] enemylist;

    /// <summary>
    /// Input Variable:isattack 攻击动作序列连续无关闭条件
    /// </summary>
    private bool isattack = false;
    /// <summary>
    /// Enemy blood value.
    /// </summary>
    private float enemyBloodValue;
    /// <summary>
    /// Fx text.
    /// </summary>
    private ArrayList FxText;

    void Start() {

        // The list holds the names of attackers whose last hit is still in its two-second ignore
        // window.
        lasthitmeObj.Clear();
        //如果是本地测试场景的话
        if (SceneManager.GetActiveScene().name == "MyHero" || SceneManager.GetActiveScene().name == "zbar") {
            if (GetComponent("NearKillMonsterScript") != null) {
                GetComponent<NearKillMonsterScript>().enabled = false;
                transform.Find("Canvas").gameObject.SetActive(false);
            } else {
                GetComponent<FarKillMonsterScript>().enabled = false;
                transform.Find("Canvas").gameObject.SetActive(false);
            }
        };
        // Names of hit-effect prefabs under Resources/FX. ShowNearFx picks one of these at random.
        FxText = new ArrayList() {
                "HitFx1",
                "HitFx2",
                "HitFx3",
                "HitFx4"
        };
    }

    /// <summary>
    /// Gets the monster blood and life and so on.
    /// </summary>
    /// <param name="bloodAndSoOn">Blood and so on.</param>
    private void GetMonsterBloodAndLifeAndSoOn(string bloodAndSoOn) {
        // Expects "attack,health". For example, "25,300" gives 25 damage per hit and a full bar of
        // 300.
        Debug.Log("@@@" + bloodAndSoOn);
        BegainStrValue = float.Parse(bloodAndSoOn.Split(',')[0]);
        BloodValue = float.Parse(bloodAndSoOn.Split(',')[1]);

        Blood.GetComponent<Slider>().maxValue = BloodValue;//设置血条的最大值
        Blood.GetComponent<Slider>().value = BloodValue;//同上
    }
    /// <summary>
    /// Recive the value after instant.实例化的时候把信息传过来
    /// </summary>
    /// <param name="Tag_Home_enemytag_enemyHome">Tag home enemytag enemy home.</param>
    private void ReciveValueAfterInst(string Tag_Home_enemytag_enemyHome) {
        // Expects "ownTag-homeName-enemyTag-enemyHomeName", split on '-', with both bases looked
        // up by object name.
        Debug.Log(Tag_Home_enemytag_enemyHome);
        string[] HomeAndTag = Tag_Home_enemytag_enemyHome.Split('-');
        gameObject.transform.tag = HomeAndTag[0];
        playerTag = HomeAndTag[0];
        Home = GameObject.Find(HomeAndTag[1]);
        EnemyPlayerTag = HomeAndTag[2];
        EnemyHome = GameObject.Find(HomeAndTag[3]);
        // Tags the enemy base with the enemy tag, so findClosestEnemy's tag search also counts the
        // base as a candidate.
        EnemyHome.tag = EnemyPlayerTag;

        // Player1 units get a green health bar and all others get a red one.
        if (playerTag == "Player1") {
            Blood.transform.Find("Fill Area").gameObject.transform.Find("Fill").GetComponent<Image>().color = Color.green;
        } else {
            Blood.transform.Find("Fill Area").gameObject.transform.Find("Fill").GetComponent<Image>().color = Color.red;
        }
    }

    private void destroyObject() {
        Destroy(gameObject);
    }
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {

        //血量提示始终朝向前方
        Blood.transform.parent.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0f, -90f, 0f), Time.deltaTime * 1000);

        #region 状态1是寻路攻击
        if (mystate == 1) {
            // Death check. It stops movement, plays animation state 3, and adds one to the kill
            // counter only for units not tagged Player1.
            if (Blood.GetComponent<Slider>().value < 1) {
                GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                GetComponent<Animator>().SetInteger("MonsterState", 3);
                if (tag == "Player1") {

                } else {
                    Camera.main.GetComponent<CameraControl>().KILLadd.text = (int.Parse(Camera.main.GetComponent<CameraControl>().KILLadd.text) + 1).ToString();
                }
                // Retagging takes the corpse out of every tag-based enemy search before it is
                // destroyed three seconds later.
                transform.tag = "DeadMonster";
                Invoke("destroyObject", 3f);
                Blood.SetActive(false);
                // State 0 skips this whole block on later frames, so the death steps run once.
                mystate = 0;
            } else {
                if (EnemyGameObject == null) {
                    findClosestEnemy();//刚开始时，周围的寻找怪物中距离最近的那个
                } else {
                    //把敌方的行为信息赋值给变量
                    if (EnemyGameObject.GetComponent("NearKillMonsterScript") != null) {
                        enemyBloodValue = EnemyGameObject.GetComponent<NearKillMonsterScript>().BloodValue;
                    } else {//敌方如果是常攻怪
                        enemyBloodValue = EnemyGameObject.GetComponent<FarKillMonsterScript>().BloodValue;
                    }


                    // A target below 1 health is dropped, and a new target is searched on the next
                    // frame.
                    if (enemyBloodValue >= 1) {
                        transform.LookAt(EnemyGameObject.transform);
                        //判断如果大于目标值的话，
                        if (Vector3.Distance(gameObject.transform.position, EnemyGameObject.gameObject.transform.position) > 3) {
                            GetComponent<Animator>().SetInteger("MonsterState", 1);
                            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                            //状态1，寻找攻击
                            GetComponent<UnityEngine.AI.NavMeshAgent>().destination = EnemyGameObject.gameObject.transform.position;
                        } else {
                            // isattack works as a cooldown: a new attack starts only when no
                            // delayed hit is pending, so at most one hit lands per two seconds.
                            if (isattack == false) {
                                GetComponent<Animator>().SetInteger("MonsterState", 2);
                                GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                                AttackRemoveBlood();//近战攻击减血        
                                Invoke("ShowNearFx", 1f);
                            } else {
                                GetComponent<Animator>().SetInteger("MonsterState", 0);
                                GetComponent<Animator>().SetInteger("MonsterState", 2);
                                GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            }
                        }
                    } else {
                        EnemyGameObject = null;
                    }
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Attack remove blood.攻击时调用方法
    /// </summary>
    private void AttackRemoveBlood() {
        // Damage is applied two seconds later by FirstAttackDelay, not at once.
        isattack = true;//攻击置为真
        Invoke("FirstAttackDelay", 2f);//调用此方法
    }
    private void FirstAttackDelay() {
        if (EnemyGameObject != null) {
            // Sends "damage-name", for example "25-UnitA". The target uses the name to find and
            // record its attacker.
            EnemyGameObject.SendMessage("BeHit", BegainStrValue + "-" + gameObject.name);
        }
        isattack = false;
    }
    /// <summary>
    /// Shows the near fx.战斗特效
    /// </summary>
    private void ShowNearFx() {
        // The sound always plays. The effect is spawned only when a target exists and no effect
        // named after this unit is still present.
        HitSound.Play();
        if (EnemyGameObject != null) {
            if (!GameObject.Find(gameObject.name + "FxTextName")) {
                //随机数0-3
                int randomefx = UnityEngine.Random.Range(0, FxText.Count);
                //找到随便一个
                string fxname = FxText[randomefx].ToString();

                GameObject FxPrefab = Resources.Load("FX/" + fxname) as GameObject;
                // Spawns the effect 5 units above the target.
                GameObject FxInst = Instantiate(Resources.Load("FX/" + fxname), new Vector3(EnemyGameObject.transform.position.x, EnemyGameObject.transform.position.y + 5, EnemyGameObject.transform.position.z), FxPrefab.transform.rotation) as GameObject;
                FxInst.name = gameObject.name + "FxTextName";


            }
        }
    }
    /// <summary>
    /// 怪物受到伤害，参数为“攻击力-自己怪物的名称”
    /// </summary>
    /// <param name="damageAndAttacker">attackvalue-monstername</param>
    void BeHit(string damageAndAttacker) {
        // Objects named Point_Red or Point_Blue ignore hits completely.
        if (gameObject.name == "Point_Red" || gameObject.name == "Point_Blue") {
        } else {
            // Clearing the flag lets the next in-range Update start a new attack, even if an
            // earlier delayed hit is still pending.
            isattack = false;
            //此处的意思，如果自己的敌方是敌方的基地，那么攻击自己的人，就变成那个人了
            if (EnemyGameObject == EnemyHome) {
                //随便找一个攻击自己的敌人，可以把我的攻击目标
                EnemyGameObject = GameObject.Find(damageAndAttacker.Split('-')[1]).gameObject;
            }

            //如果记录名单中发现了这个怪物名字，则攻击无效
            if (lasthitmeObj.Contains(damageAndAttacker.Split('-')[1])) {
                Debug.Log(damageAndAttacker.Split('-')[1] + "还在列表里，攻击无效");
            } else {
                Debug.Log(damageAndAttacker.Split('-')[1] + "不在列表里，有效攻击");
                lasthitmeObj.Add(damageAndAttacker.Split('-')[1]);

                //注入调试时用的
                Debug.Log(name + "被" + GameObject.Find(damageAndAttacker.Split('-')[1]) + "攻击" + damageAndAttacker.Split('-')[0]);
                // Slider.value clamps at the slider minimum. BloodValue is then copied from it so
                // other units read the reduced health.
                Blood.GetComponent<Slider>().value -= float.Parse(damageAndAttacker.Split('-')[0]);//减少血量
                BloodValue = Blood.GetComponent<Slider>().value;//同步减少血量
                ShowNearFx();//显示战斗特效

                StartCoroutine(removelasthitmelist(damageAndAttacker.Split('-')[1]));

            }

        }
    }


    /// <summary>
    /// Names of recent attackers. Each is added on a counted hit and removed two seconds later by
    /// removelasthitmelist.
    /// </summary>
    private List<string> lasthitmeObj = new List<string>();

    /// <summary>
    /// 2秒后把攻击者从记录名单中移除
    /// </summary>
    /// <param name="monstername">Monstername.</param>
    IEnumerator removelasthitmelist(string monstername) {
        yield return new WaitForSeconds(2f);
        lasthitmeObj.Remove(monstername);
    }
    /// <summary>
    /// Finds the closest enemy.
    /// </summary>
    void findClosestEnemy() {

        // Base objects never pick a target.
        if (gameObject.name == "Point_Red" || gameObject.name == "Point_Blue") {
            return;
        } else {
            //初始化敌方阵营
            enemylist = null;
            // Searches fresh each time, so units that died or were retagged are left out.
            enemylist = GameObject.FindGameObjectsWithTag(EnemyPlayerTag);

            if (enemylist.Length > 0) {
                GameObject closest = null;//最近的敌人
                float distance = float.PositiveInfinity;//获取一个内置的无穷远
                // Keeps the smaller distance each time. Because the list is not empty, closest is
                // set on the first pass, since every finite distance is less than infinity.
                for (int i = 0; i < enemylist.Length; i++) {

                    //找出最近的一个敌人距离
                    float curDistance = Vector3.Distance(enemylist[i].transform.position, transform.position);
                    if (curDistance < distance) {
                        closest = enemylist[i];
                        distance = curDistance;
                    }
                }
                EnemyGameObject = closest.gameObject;//敌人集合中距离最小的一个
            } else {//如果没有敌人则寻找敌方基地
                // With no tagged enemy left, the unit heads for the enemy base.
                EnemyGameObject = EnemyHome;
            }

        }
    }
}
