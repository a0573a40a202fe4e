// Stand-in for the Unity player's scenes and Resources assets: scenes 0-5 and the prefabs built
// in code, each with just the objects that the game's scripts look up or bind, valued as the
// inspector would. Art is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    static string server;

    static GameObject O(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        if (!active) o.SetActive(false);
        return o;
    }
    static Text T(GameObject parent, string name, string text = "", bool active = true)
    {
        var t = O(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static GameObject I(GameObject parent, string name) { var o = O(name, parent); o.AddComponent<InputField>(); return o; }
    static Image Img(string name, GameObject parent = null) => O(name, parent).AddComponent<Image>();
    static GameObject Btn(string name) { var o = O(name); o.AddComponent<Button>(); return o; }
    static GameObject Window(string name)
    {
        var w = O(name, null, false);
        T(O("Content", w), "error");
        return w;
    }
    static GameObject MainCamera()
    {
        var c = O("Camera");
        c.tag = "MainCamera";
        c.AddComponent<Camera>();
        c.AddComponent<AudioSource>();
        return c;
    }
    static GameObject Blood(GameObject unit, float life)
    {
        var blood = O("Blood", O("Canvas", unit));
        var slider = blood.AddComponent<Slider>();
        slider.maxValue = slider.value = life;
        O("Fill", O("Fill Area", blood)).AddComponent<Image>();
        return blood;
    }
    static GameObject Card(string name)
    {
        var o = Btn(name);
        foreach (var t in new[] { "Cost", "Power", "Life" }) T(o, t, "0");
        return o;
    }

    /// <summary>Points every string field naming a .php file at the server, as the inspector values would.</summary>
    static void PointAtServer(GameObject o)
    {
        foreach (var mb in o.GetComponents<MonoBehaviour>())
            foreach (var f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(mb) is string url && url.EndsWith(".php"))
                    f.SetValue(mb, server + url.Substring(url.LastIndexOf('/') + 1));
        foreach (Transform child in o.transform) PointAtServer(child.gameObject);
    }

    static void Scene(int index, string name, Action build) => Engine.Scenes[index] = (name, () =>
    {
        build();
        foreach (var o in Engine.Objects) PointAtServer(o);
    });

    static void Asset(string path, Func<GameObject> build) => Engine.Asset(path, () =>
    {
        var o = build();
        PointAtServer(o);
        return o;
    });

    /// <summary>Registers scenes 0-5 and the Resources assets, with the scripts' URLs on this server.</summary>
    public static void Register(string gameServer)
    {
        server = gameServer;
        Scene(0, "Index", Index);
        Scene(1, "Menu", Menu);
        Scene(2, "Paixu", Paixu);
        Scene(3, "Battle", Battle);
        Scene(4, "MyHero", MyHero);
        Scene(5, "zbar", Zbar);
        Asset("ReadyPaixuAndAllCard", () => { var o = O("ReadyPaixuAndAllCard"); o.AddComponent<ReadyCardAndAllCard>(); return o; });
        Asset("friendobj", () =>
        {
            var o = O("friendobj");
            o.AddComponent<Image>();
            o.AddComponent<opendelfriendwindow>();
            foreach (var t in new[] { "nickname", "winorlose", "count" }) T(o, t);
            O("hit", o).AddComponent<FriendHitButton>();
            return o;
        });
        var layers = new System.Collections.Generic.Dictionary<string, int> { ["StoneMan"] = 14, ["Vulture"] = 10, ["Scorpion"] = 15 };
        foreach (var m in GameServer.Catalogue)
        {
            Asset("Monster/" + m.Name, () =>
            {
                var o = O(m.Name);
                o.AddComponent<NavMeshAgent>();
                o.AddComponent<Animator>();
                var sound = o.AddComponent<AudioSource>();
                if (layers.TryGetValue(m.Name, out var layer))
                {
                    o.layer = layer;
                    var far = o.AddComponent<FarKillMonsterScript>();
                    far.Blood = Blood(o, 100);
                    far.HitSound = sound;
                }
                else
                {
                    var near = o.AddComponent<NearKillMonsterScript>();
                    near.Blood = Blood(o, 100);
                    near.HitSound = sound;
                }
                return o;
            });
            Asset("Button/" + m.Name, () => Card(m.Name));
            Asset("MyheroButton/" + m.Name, () => Card(m.Name));
        }
        Resources.Fallback = path =>
            path.StartsWith("FX/") ? new GameObject(path.Substring(3)) :
            path.StartsWith("touxiang/") || path.StartsWith("MyTexture/") ? new Sprite { name = path } : (UnityEngine.Object)null;
    }

    static void Index()
    {
        var s = MainCamera().AddComponent<IndexScript>();
        s.loginwindow = O("loginwindow", null, false);
        s.Username = I(s.loginwindow, "Username");
        s.Password = I(s.loginwindow, "Password");
        s.ErrorWindow = O("ErrorWindow", null, false);
        var content = O("Content", s.ErrorWindow);
        T(content, "error", "error");
        T(content, "regerror", "regerror");
        T(null, "debug").gameObject.AddComponent<TestClickButton>();
        Img("Title").gameObject.AddComponent<indexItween>();
        Img("LeftLight").gameObject.AddComponent<indexLTurnColor>();
        Img("UpArrow").gameObject.AddComponent<indextrunUppostion>();
    }

    static void Menu()
    {
        var cam = MainCamera();
        var m = cam.AddComponent<MenuScript>();
        m.buttonSound = cam.GetComponent<AudioSource>();
        m.username = T(null, "username");
        m.ID = T(null, "ID");
        m.Health = T(null, "Health");
        m.ZuanShi = T(null, "ZuanShi");
        m.Personpic = Img("Personpic");
        m.editorNickNameWindow = O("editorNickNameWindow", null, false);
        m.newnickname = I(m.editorNickNameWindow, "newnickname");
        m.editorPassword = O("editorPassword", null, false);
        m.password = I(m.editorPassword, "password");
        m.NewPassword = I(m.editorPassword, "NewPassword");
        m.FriendListWindow = O("FriendListWindow");
        m.FriendListWindow.transform.localPosition = new Vector3(510, 0, 0);
        m.FriendGroup = O("FriendGroup", m.FriendListWindow);
        m.AddFriendWindow = O("AddFriendWindow", null, false);
        m.EnmyID = I(m.AddFriendWindow, "EnmyID");
        m.xinxiwindow = Window("xinxiwindow");
        m.shanchuwindow = Window("shanchuwindow");
        m.touxiangwindow = O("touxiangwindow", null, false);
        var faces = O("Image", m.touxiangwindow);
        O("nan", faces);
        O("nv", faces, false);
        m.zhandoutiaozhuanwindow = O("zhandoutiaozhuanwindow", null, false);
        foreach (var part in new[] { "NoMay", "may" })
        {
            var p = O(part, m.zhandoutiaozhuanwindow, false);
            foreach (var side in part == "may" ? new[] { "my", "enmy" } : new[] { "my" })
            {
                var s = Img(side, p).gameObject;
                foreach (var t in new[] { "niackName", "zhanji", "count" }) T(s, t);
            }
            T(p, "time", "0").gameObject.AddComponent<pipeidaojishi>();
        }
    }

    static void Paixu()
    {
        var cam = MainCamera();
        var view = O("ScrollView");
        view.AddComponent<ScrollRect>();
        var h = view.AddComponent<ScrollRectHelper>();
        h.buttonSound = cam.GetComponent<AudioSource>();
        h.daojishi = T(null, "daojishi", "0");
        h.sKillParent = O("sKillParent");
        h.sKill = O("skill", null, false);
        h.item = O("item", O("Content", view), false);
        var entry = h.item.AddComponent<item>();
        entry.img = Img("ItemIcon", h.item);
        entry.name = T(h.item, "name");
        foreach (var t in new[] { "Cost", "Power", "Life" }) T(h.item, t, "0");
        h.item.AddComponent<CardMoveInGroup>().sKillParent = h.sKillParent;
    }

    static void Battle()
    {
        var cam = MainCamera();
        cam.transform.position = new Vector3(10, 20, 0);
        var c = cam.AddComponent<CameraControl>();
        c.dotime = T(null, "dotime");
        c.TurnButtonUIUp = Btn("TurnButtonUIUp");
        c.TurnButtonUIDown = Btn("TurnButtonUIDown");
        c.gameoverwindow = O("gameoverwindow", null, false);
        var content = O("Content", c.gameoverwindow);
        foreach (var result in new[] { "Win", "lose" })
        {
            var r = O(result, content, false);
            T(r, "gongjiandxue");
            T(r, "dianshu");
            var stats = O("Stats", r);
            T(O("Swords", stats), "Text");
            T(O("Timer", stats), "Text");
        }
        c.mypic = Img("mypic");
        c.enmypic = Img("enmypic");
        c.buttonGroup = O("buttonGroup");
        c.poweradd = T(null, "powervalue", "0");
        c.KILLadd = T(null, "KILLadd", "0");
        c.myPlayerName = T(null, "myPlayerName");
        c.myPlayerWin = T(null, "myPlayerWin");
        c.myPlayerLOse = T(null, "myPlayerLOse");
        c.enmyPlayerName = T(null, "enmyPlayerName");
        c.enmyPlayerWin = T(null, "enmyPlayerWin");
        c.enmyPlayerLOse = T(null, "enmyPlayerLOse");
        c.MyHealthBar = O("MyHealthBar");
        c.MyHealthBar.AddComponent<UIUnitFrame_Bar>();
        c.enmyHealthBar = O("enmyHealthBar");
        c.enmyHealthBar.AddComponent<UIUnitFrame_Bar>();
        O("B_Monster_Beagin").transform.position = new Vector3(0, 0, -35);
        O("R_Monster_Beagin").transform.position = new Vector3(0, 0, 30);
        foreach (var (name, tag, z) in new[] { ("Point_Blue", "Player1", -40f), ("Point_Red", "Player2", 35f) })
        {
            var home = O(name);
            home.tag = tag;
            home.transform.position = new Vector3(0, 0, z);
            home.AddComponent<HomeBeHit>();
            var near = home.AddComponent<NearKillMonsterScript>();
            near.Blood = Blood(home, 100);
            near.HitSound = home.AddComponent<AudioSource>();
        }
    }

    static void MyHero()
    {
        var cam = MainCamera();
        var h = cam.AddComponent<MyHeroScript>();
        h.buttonSound = cam.GetComponent<AudioSource>();
        h.MonsterInstPosition = O("MonsterInstPosition");
        h.MonsterInstPosition.transform.position = new Vector3(0, 0, 5);
        O("MyheroScenePoint");
        O("MonsterUIButton");
        h.TurnButtonUIUp = Btn("TurnButtonUIUp");
        h.TurnButtonUIDown = Btn("TurnButtonUIDown");
        var window = O("MonsterSXWindow");
        T(window, "MonsterName");
        var stats = O("NullGameObject", window, false);
        T(O("qiandao", stats), "name");
        h.NowPower = T(stats, "NowPowerText", "0");
        h.NowHealth = T(stats, "NowHelthText", "0");
        h.cangkuPower = T(stats, "cangkuPowerText", "0");
        h.cangHealth = T(stats, "cangkuHealthText", "0");
        foreach (var b in new[] { "AddHitPower", "RemoveHitPower", "AddBloodValue", "RemoveBloodValue" })
            O(b, stats).AddComponent<OnButtonPressed>().sendmessageTo = cam;
        h.qindaocg = T(window, "qindaocg", "", false).gameObject;
        h.qiandaosb = T(window, "qiandaosb", "qiandaosb", false).gameObject;
        h.qiandaoff = T(window, "qiandaoff", "qiandaoff", false).gameObject;
        T(O("hitokbutton"), "jiadianok", "jiadianok", false);
    }

    static void Zbar()
    {
        var cam = MainCamera();
        var g = cam.AddComponent<GetMonster>();
        g.buttonSound = cam.GetComponent<AudioSource>();
        g.havezuanshi = T(null, "havezuanshi");
        g.MonsterPicImage = O("MonsterPicImage", null, false);
        g.MonsterPicImage.AddComponent<Image>();
        foreach (var t in new[] { "Cost", "Power", "Life" }) T(g.MonsterPicImage, t);
        foreach (var t in new[] { "NewHeroText", "SeemHeroText", "EverydaySucess", "EverydayLose", "ScanLose", "wrong" })
            T(g.MonsterPicImage, t, t, false);
        g.MonsterInstPos = O("MonsterInstPos");
        g.bymonsterwindow = O("bymonsterwindow");
        T(g.bymonsterwindow, "wenzitishi");
        T(null, "code");
    }
}
