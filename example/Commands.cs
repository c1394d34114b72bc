// The player's commands, one a line: what the host does for each (README lists them). A command
// that cannot be done says so in one line, and the run goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Commands
{
    public static void Run(string line)
    {
        // Splits off the command word only, so the rest keeps its inner spaces ("press Level 1");
        // a blank line gives no words and nothing happens.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        // Taken before the command, so a scene change it causes is reported even when the command
        // failed.
        int scene = Host.SceneIndex;
        // A missing argument or a number that does not parse throws; the catch turns that into one
        // line and the run goes on.
        try {
            switch (words[0]) {
                case "press": Press(rest, 0); break;
                // Splits at the last space: "hold Up 0.5" holds Up for half a second. Without a
                // number the name itself is parsed and fails.
                case "hold": Press(Head(rest), Number(Tail(rest))); break;
                case "key": Key(rest); break;
                case "click": Click(rest); break;
                case "axis": Axis(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                case "touch": Touch(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                case "wait": Host.Run(Number(rest)); break;
                case "show": Show(rest); break;
                case "token": FirebaseMessaging.DeliverToken(rest); Host.Frame(); break;
                // Title and body are split at '|'. With no '|' the body is empty, and text after a
                // second '|' is dropped.
                case "message": Message(rest.Split('|')); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) {
            Console.WriteLine("cannot do \"" + line.Trim() + "\": " + e.Message);
        }
        if (Host.SceneIndex != scene) {
            Console.WriteLine("scene " + Host.SceneIndex + " loaded: " + Host.SceneName);
        }
    }

    // A press lets go in the same frame; a hold lets the game run between down and up. The click
    // comes with the release.
    static void Press(string name, float seconds)
    {
        // Names repeat across menus (Replay, MainMenu), so the first shown one is pressed. The
        // message tells a missing name from a hidden one.
        List<UIButton> named = Scenes.Buttons.Where(b => b.Target != null && b.Target.name == name).ToList();
        UIButton button = named.FirstOrDefault(b => b.Target.activeInHierarchy);
        if (button == null) {
            Console.WriteLine(named.Count == 0 ? "no button " + name : name + " is not shown");
            return;
        }
        // Down, wait, Up, then Click. The control buttons only have Down and Up and the menu
        // buttons only Click, hence the null checks.
        button.Down?.Invoke();
        Host.Run(seconds);
        button.Up?.Invoke();
        button.Click?.Invoke();
        Host.Frame();
    }

    static void Key(string name)
    {
        if (Enum.TryParse(name, out KeyCode key)) {
            Host.Key(key);
        }
        else {
            Console.WriteLine("no key " + name);
        }
    }

    // Clicks an object by name or tag, the nearest to the camera; "click Item 2" the second nearest.
    static void Click(string rest)
    {
        Camera cam = Camera.main;
        int nth = 1;
        // The trailing number is read as an index only when the whole text matches nothing, so an
        // object really named "Item 2" wins. An index of 0 or less acts as 1.
        if (!Matches(rest).Any() && int.TryParse(Tail(rest), out nth)) {
            rest = Head(rest);
        }
        GameObject target = cam == null ? null
            : Matches(rest).OrderBy(o => Vector3.Distance(o.transform.position, cam.transform.position)).Skip(nth - 1).FirstOrDefault();
        if (target == null) {
            Console.WriteLine("nothing to click: " + rest);
            return;
        }
        BoxCollider box = target.GetComponent<BoxCollider>();
        // Aims at the box's centre. The offset is added as it is, without the object's turn or
        // scale.
        Host.Click(target.transform.position + (box != null ? box.center : Vector3.zero));
    }

    static void Axis(string[] args)
    {
        // The arguments are horizontal, vertical and seconds: "axis 1 0 2" pushes right for two
        // seconds, then both axes go back to 0.
        CrossPlatformInputManager.SetAxis("Horizontal", Number(args[0]));
        CrossPlatformInputManager.SetAxis("Vertical", Number(args[1]));
        Host.Run(Number(args[2]));
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
    }

    // A enters B; a name that is a tag takes the object with that tag nearest to the other side.
    static void Touch(string[] names)
    {
        // Every match of the first name is paired with every match of the second, and the closest
        // pair wins. b != a keeps an object that matches both names from touching itself.
        var pair = Matches(names[0]).SelectMany(a => Matches(names[1]).Where(b => b != a).Select(b => (a, b)))
            .OrderBy(p => Vector3.Distance(p.a.transform.position, p.b.transform.position)).FirstOrDefault();
        if (pair.a == null) {
            Console.WriteLine("nothing to touch: " + names[0] + " and " + names[1]);
        }
        else if (!Host.Touch(pair.a, pair.b)) {
            Console.WriteLine("no contact: a collider of " + pair.a.name + " or " + pair.b.name + " is off");
        }
        Host.Frame();
    }

    static void Message(string[] parts)
    {
        FirebaseMessaging.DeliverMessage(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : "");
        Host.Frame();
    }

    // The screen: the camera's view, the UI objects shown, every Text and TextMesh shown. With a
    // name: that object's place, materials and scripts.
    static void Show(string name)
    {
        List<GameObject> shown = Host.Objects.Where(o => o.activeInHierarchy).ToList();
        if (name != "") {
            GameObject o = Matches(name).FirstOrDefault() ?? Host.Objects.FirstOrDefault(x => x.name == name);
            if (o == null) {
                Console.WriteLine("nothing named " + name);
                return;
            }
            Console.WriteLine(o.name + (o.activeInHierarchy ? "" : " (hidden)") + ": position " + o.transform.position
                + ", angles " + o.transform.eulerAngles + ", scale " + o.transform.localScale);
            MeshRenderer mr = o.GetComponent<MeshRenderer>();
            if (mr != null) {
                Console.WriteLine("  renderer " + (mr.enabled ? "on" : "off") + ": " + string.Join(", ", mr.materials.Where(m => m != null).Select(m => m.name + " " + m.color)));
            }
            HingeJoint hinge = o.GetComponent<HingeJoint>();
            if (hinge != null) {
                Console.WriteLine("  hinge motor " + hinge.motor.targetVelocity);
            }
            Console.WriteLine("  scripts: " + string.Join(", ", o.GetComponentsInChildren<MonoBehaviour>().Where(m => m.gameObject == o)
                .Select(m => m.GetType().Name + (m.enabled ? " on" : " off"))));
            return;
        }
        Console.WriteLine("scene " + Host.SceneIndex + " " + Host.SceneName + ", " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        Camera cam = Camera.main;
        if (cam != null) {
            Console.WriteLine("camera: " + (cam.transform.parent != null ? cam.transform.parent.name : cam.transform.position.ToString()));
        }
        // UI objects are those under a root named Canvas, not the root itself. An object without
        // an Image counts as shown; one with a disabled Image does not.
        Console.WriteLine("shown: " + string.Join(", ", shown.Where(o => o.transform.parent != null && Root(o.transform).name == "Canvas" && o.GetComponent<Image>()?.enabled != false).Select(o => o.name)));
        foreach (Text t in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null)) {
            Console.WriteLine("  " + t.name + ": " + t.text);
        }
        foreach (TextMesh t in shown.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null)) {
            Console.WriteLine("  " + t.name + ": " + t.text);
        }
        ScreenFader fader = shown.Select(o => o.GetComponent<ScreenFader>()).FirstOrDefault(f => f != null);
        if (fader != null && fader.Fader.enabled) {
            Console.WriteLine("fader: alpha " + fader.Fader.color.a.ToString("F2", CultureInfo.InvariantCulture));
        }
        ClawController cc = shown.Select(o => o.GetComponent<ClawController>()).FirstOrDefault(c => c != null);
        if (cc != null) {
            Console.WriteLine("claw " + cc.Claw.position + ", hook " + cc.ClawHook.position
                + ", arrows: " + string.Join(", ", shown.Where(o => o.name.StartsWith("Arrow")).Select(o => o.name)));
        }
    }

    static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

    static IEnumerable<GameObject> Matches(string name) => Host.Objects.Where(o => o.activeInHierarchy && (o.name == name || o.CompareTag(name)));

    /// <summary>
    /// Head and Tail split at the last space: "Toy Car 2" gives "Toy Car" and "2". With no space,
    /// both give the whole text.
    /// </summary>
    static string Head(string s) => s.Contains(' ') ? s.Substring(0, s.LastIndexOf(' ')).Trim() : s;

    static string Tail(string s) => s.Substring(s.LastIndexOf(' ') + 1);

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
