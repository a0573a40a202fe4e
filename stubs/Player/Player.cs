// Stand-in for the Unity player: starts scene 0, runs the frame loop and turns typed commands
// (one a line on standard input) into the input a user would give. Prints only the game's log
// and what `show` prints.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    public static void Main()
    {
        Start(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080/studentpic/",
            Environment.GetEnvironmentVariable("GAME_DATA") ?? "Data");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("command failed: " + line + ": " + e.Message); }
    }

    /// <summary>Builds the scenes and assets for this server and data folder, and loads scene 0.</summary>
    public static void Start(string gameServer, string dataPath, int seed = 1)
    {
        Engine.Reset(seed);
        Application.dataPath = dataPath;
        Directory.CreateDirectory(dataPath + "/StreamingAssets");
        Scenes.Register(gameServer);
        Engine.LoadScene(0);
    }

    /// <summary>An active object by name, or a path Name/child/... from one.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/', 2);
        var o = GameObject.Find(parts[0]);
        return o == null || parts.Length == 1 ? o : o.transform.Find(parts[1])?.gameObject;
    }

    static void Each<T>(GameObject o, Action<T> act)
    {
        foreach (var h in o.GetComponents<T>()) act(h);
    }

    public static void Execute(string line)
    {
        var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        float F(int i) => float.Parse(w[i]);
        switch (w[0])
        {
            case "wait":
                for (int i = 0; i < Math.Round(F(1) * 30) && !Engine.QuitRequested; i++)
                {
                    Engine.Frame();
                    for (int t = 0; t < Input.touches.Length; t++)
                    {
                        Input.touches[t].position.x += Input.touches[t].deltaPosition.x;
                        Input.touches[t].position.y += Input.touches[t].deltaPosition.y;
                        // Every held touch becomes Moved after a frame, even with a zero delta,
                        // whereas Unity reports Stationary for a finger that has not moved.
                        Input.touches[t].phase = TouchPhase.Moved;
                    }
                }
                break;
            case "type":
                var field = Find(w[1]);
                var text = w.Length > 2 ? w[2] : "";
                if (field.GetComponent<InputField>() is InputField input) input.text = text;
                else field.GetComponent<Text>().text = text;
                break;
            case "click":
                var c = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
                object arg = c.Length < 4 ? null : int.TryParse(c[3], out var n) ? n
                    : c[3].StartsWith("@") ? Find(c[3].Substring(1)).GetComponent<Text>() : (object)c[3];
                Find(c[1]).SendMessage(c[2], arg);
                break;
            case "press":
                Each<IPointerDownHandler>(Find(w[1]), h => h.OnPointerDown(new PointerEventData()));
                break;
            case "release":
                Each<IPointerUpHandler>(Find(w[1]), h => h.OnPointerUp(new PointerEventData()));
                Each<IPointerExitHandler>(Find(w[1]), h => h.OnPointerExit(new PointerEventData()));
                break;
            case "drag":
                var view = Find(w[1]);
                Each<IBeginDragHandler>(view, h => h.OnBeginDrag(new PointerEventData()));
                view.GetComponent<ScrollRect>().horizontalNormalizedPosition = F(2);
                Each<IEndDragHandler>(view, h => h.OnEndDrag(new PointerEventData()));
                break;
            case "mouse": Input.mousePosition = new Vector3(F(1), F(2), 0); break;
            case "scroll": Input.scrollWheel = F(1); break;
            case "touch":
                var v = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(float.Parse).ToArray();
                Input.touches = Enumerable.Range(0, v.Length / 4).Select(i => new Touch
                {
                    position = new Vector2(v[i * 4], v[i * 4 + 1]),
                    deltaPosition = new Vector2(v[i * 4 + 2], v[i * 4 + 3]),
                    phase = TouchPhase.Began,
                }).ToArray();
                break;
            case "untouch": Input.touches = new Touch[0]; break;
            case "show":
                Console.WriteLine("scene " + Engine.SceneName);
                var roots = w.Length > 1 ? new[] { Find(w[1]) } : Engine.Objects.Where(o => o.transform.parent == null);
                foreach (var root in roots) Show(root.transform, root.name);
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<InputField>()?.text ?? t.GetComponent<Text>()?.text;
        if (text != null) Console.WriteLine(path + ": " + text.Replace("\n", "\\n"));
        if (t.GetComponent<Button>()?.interactable == false) Console.WriteLine(path + ": (not interactable)");
        foreach (Transform child in t) Show(child, path + "/" + child.name);
    }
}
