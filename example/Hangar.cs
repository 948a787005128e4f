// The host's part, as Unity and the player's input would play it: builds the hangar scene in code,
// then drives it from one command a line, and prints a line of the scene after each.
using System;
using System.Globalization;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Hangar
{
    public static vThirdPersonController Player;
    static JoinDetector join;
    static readonly string[] items = { "Paint", "Oil", "Texture", "Tyre" };

    static GameObject Make(string name, string tag = "Untagged", float x = 0, Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, 0);
        return go;
    }

    static BoxCollider Box(string name, string tag = "Untagged", float x = 0, bool trigger = true)
    {
        var box = Make(name, tag, x).AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        return box;
    }

    public static void Build()
    {
        if (vThirdPersonController.instance) Object.Destroy(vThirdPersonController.instance.gameObject);
        Engine.LoadScene();
        GameObject.tags.UnionWith(items.Append("Action").Append("AutoCrouch").Append("Particle"));
        Make("UI").AddComponent<Canvas>();
        Make("Screen Fader").AddComponent<ScreenFaderBase>();
        Make("Level").AddComponent<LevelManager>();
        Box("Floor", trigger: false).size = new Vector3(40, 0, 40);
        Box("Low Ceiling", x: 10, trigger: false).center = new Vector3(0, 2.1f, 0);
        Box("Crouch Area", "AutoCrouch", 10);

        var player = Make("Player", "Player");
        player.AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>();
        foreach (var item in items)
            Make("Held " + item, item, parent: player.transform).AddComponent<MeshRenderer>().enabled = false;
        Player = player.AddComponent<vThirdPersonController>();

        foreach (var name in new[] { "PaintBenchh", "OilBench", "TextureDestination", "TyreDestination", "ClickablePaint" }) Make(name);
        foreach (var message in new[] { "Paint", "Oil", "Oil Plane", "Texture", "Tyre" })
        {
            var action = Box(message, "Action", 3).gameObject.AddComponent<vTriggerAction>();
            action.message = action.playAnimation = message;
            action.autoAction = action.activeFromForward = true;
        }
        var ladder = Box("Ladder", "Action", -3).gameObject.AddComponent<vTriggerLadderAction>();
        ladder.enterAnimation = "EnterLadder";
        ladder.enterTarget = ladder.transform;
        ladder.autoAction = true;

        var aircraft = Make("Aircraft");
        aircraft.AddComponent<MeshRenderer>();
        aircraft.AddComponent<AirplanceController>().texture = new Texture { name = "Livery" };
        join = Box("Tow Hitch").gameObject.AddComponent<JoinDetector>();
        join.Tow = Make("Tow");
        join.Tow.SetActive(false);
        join.Aero = Make("Aero");
        Box("Exhaust", "Particle");
        Box("Crate");

        var panel = Make("Scroll View").AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.gameObject.AddComponent<UIScrollView>().canMoveHorizontally = true;
        var swatch = Make("Paint Swatch", x: 200, parent: panel.transform).AddComponent<UICenterOnClick>();
        swatch.playAnimation = "Paint";
        swatch.color = new Color(1, 0, 0);
        Make("Oil Can", x: 400, parent: panel.transform).AddComponent<UICenterOnClick>().playAnimation = "Oil";
        Engine.Run(Time.fixedDeltaTime);
    }

    // The player steps in, and the input component hands the trigger to the controller.
    public static void Enter(string name)
    {
        var trigger = GameObject.Find(name).transform;
        Player.transform.position = trigger.position;
        Player.CheckTriggers(trigger.GetComponent<Collider>());
    }

    // The player steps out of the trigger, back to the spawn point.
    public static void Exit(string name)
    {
        Player.CheckTriggerExit(GameObject.Find(name).GetComponent<Collider>());
        Player.transform.position = Vector3.zero;
    }

    public static void Hit(string name) => join.gameObject.SendMessage("OnTriggerEnter", GameObject.Find(name).GetComponent<Collider>());

    public static void Tap(string name) => GameObject.Find(name).SendMessage("OnClick");

    static void Do(string command, string rest)
    {
        float Number(int i) => float.Parse(rest.Split(' ')[i], CultureInfo.InvariantCulture);
        switch (command)
        {
            case "move": Player.input = new Vector2(Number(0), Number(1)); break;
            case "sprint": Player.Sprint(rest != "off"); break;
            case "crouch": Player.Crouch(); break;
            case "strafe": Player.Strafe(); break;
            case "jump": Player.Jump(); break;
            case "roll": Player.Roll(); break;
            case "turn":
                // The camera turns, and the input component passes it on at each step for a second.
                var camera = Make("Camera").transform;
                camera.rotation = Quaternion.Euler(0, Number(0), 0);
                for (int i = 0; i < 50; i++, Engine.Run(Time.fixedDeltaTime)) Player.RotateWithAnotherTransform(camera);
                Object.Destroy(camera.gameObject);
                break;
            case "leave": Player.ExitLadder((int)Number(0), rest.EndsWith("now")); break;
            case "enter": Enter(rest); break;
            case "exit": Exit(rest); break;
            case "hit": Hit(rest); break;
            case "tap": Tap(rest); break;
            case "wait": Engine.Run(Number(0)); break;
            case "reset": Build(); break;
            default: throw new ArgumentException("unknown command " + command + ", see README.md");
        }
    }

    // The state of the scene in a line; the player's flags are its true bool fields.
    static string Status()
    {
        var p = Player;
        var plane = GameObject.Find("Aircraft").GetComponent<MeshRenderer>().material;
        var flags = typeof(vThirdPersonAnimator).GetFields().Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(p)).Select(f => f.Name);
        var held = items.Where(tag => GameObject.FindGameObjectWithTag(tag).GetComponent<MeshRenderer>().enabled);
        return $"t={Time.time:F2} {LevelManager.LM_instance.MyplayerState} JobDone={LevelManager.LM_instance.JobDone} UI={GameObject.Find("UI").GetComponent<Canvas>().enabled}"
            + $" held={string.Join("+", held)} [{string.Join(" ", flags)}] stamina={p.currentStamina:F0} anim={p.animator.stateName} yaw={p.transform.eulerAngles.y:F1}"
            + $" action={p.triggerAction?.message} ladder={p.ladderAction?.gameObject.name} aircraft={plane.color} {plane.mainTexture?.name}"
            + $" Tow={join.Tow.activeSelf} Aero={(bool)join.Aero} fade={ScreenFaderBase.Instance.cover:F2} panel={GameObject.Find("Scroll View").transform.localPosition}";
    }

    static void Main()
    {
        Build();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Trim().Split(' ', 2);
            try
            {
                Do(words[0], words.Length > 1 ? words[1] : "");
                Console.WriteLine(Status());
            }
            catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
        }
    }
}
