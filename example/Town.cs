using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does Unity's part for the scripts in src/: builds the town scene with the names, tags and
/// inspector values that they look up, and runs its frames from 07:00.
/// </summary>
public static class Town {
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Builds the town on the ground plane: the park at the origin, Smith's stop east of it, then
    /// Watson's stop, the doctor's and the office; the bus drives that loop.
    /// </summary>
    public static void Build() {
        Engine.Clear();

        // Each path is a list of (x, z) pairs.
        Path("BusParkToSmith", 0, 0, 200, 0, 200, 160);
        Path("BusSmithToWatson", 200, 160, 200, 260);
        Path("BusWatsonToDoctor", 200, 260, 120, 260);
        Path("BusDoctorToOffice", 120, 260, 0, 260, 0, 60);
        Path("BusOfficeToPark", 0, 60, 0, 0);
        Path("LeaveHome", 230, 150, 230, 160, 202, 160);
        Path("MisterSmithEntersOffice", -4, 60, -20, 60, -20, 72, -4, 72);
        Path("MissSmithLeavesHome", 232, 150, 232, 162, 204, 162);
        Path("HansenWalksDog", 40, -20, 60, -20, 60, -40, 40, -40, 40, -20);
        Path("HansenLeavesHome", 40, -20, 40, -2, 20, -2);
        Path("DocWatsonJog", 225, 270, 225, 300, 260, 300, 260, 270, 225, 270);
        Path("DocWatsonLeavesHome", 225, 270, 225, 262, 202, 262);
        Path("DocWatsonAtWork", 122, 262, 122, 255);
        Path("DocWatsonLeavesWork", 122, 255, 122, 262, 118, 262);

        GameObject bus = new GameObject("Bus placeholder");
        bus.tag = "Bus";
        Child(bus, "Doors").AddComponent<Animation>();
        Child(bus, "targetLookAt").transform.position = new Vector3(0, 2, 0);
        bus.AddComponent<BusMovement>();

        // Made before "Main Camera", so that CameraFollow has the last word on the main camera.
        GameObject busCamera = new GameObject("Bus camera");
        busCamera.AddComponent<Camera>();
        busCamera.AddComponent<ThirdPersonCamera>().distance = 4;

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<WorldTimeTriggers>();
        CameraFollow follow = mainCamera.AddComponent<CameraFollow>();
        mainCamera.AddComponent<GUIChoiceRequest>();
        mainCamera.AddComponent<GUIClock>();

        follow.target = Character<SmithMovement>("MisterSmith placeholder", 230, 150);
        Character<MissSmithMovement>("MissSmith placeholder", 232, 150);
        Character<MrHansenMovement>("MrHansen placeholder", 40, -20);
        Character<WatsonMovement>("DocWatson placeholder", 225, 270);

        new GameObject("Sun").AddComponent<DayNightCycle>().worldTimeTriggersParent = mainCamera;

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(20, 0, 20);
        player.AddComponent<PlayerController>();

        // The doctor's, beside the road at the doctor's stop: it stands between the bus and the
        // bus camera there.
        GameObject doctors = new GameObject("Doctor's office");
        doctors.transform.position = new Vector3(120, 5, 255);
        doctors.AddComponent<BoxCollider>().size = new Vector3(20, 10, 6);
    }

    /// <summary>
    /// Runs frames until the clock shows until (HH:MM). An input "HH:MM=KeyName" holds that key
    /// through that game minute, and "HH:MM=Mouse X:2" sets that axis through it.
    /// </summary>
    public static void Run(string until, params string[] inputs) {
        WorldTimeTriggers clock = (WorldTimeTriggers)GameObject.Find("Main Camera").GetComponent(typeof(WorldTimeTriggers));
        while (clock.getTimeInMinutes() < Minutes(until)) {
            Input.held.Clear();
            Input.axes.Clear();
            foreach (string input in inputs) {
                string[] timeAndInput = input.Split('=');
                if (Minutes(timeAndInput[0]) != clock.getTimeInMinutes()) {
                    continue;
                }
                string[] axis = timeAndInput[1].Split(':');
                if (axis.Length == 2) {
                    Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                } else {
                    Input.held.Add((KeyCode)Enum.Parse(typeof(KeyCode), timeAndInput[1]));
                }
            }
            Engine.Frame(FrameTime);
        }
    }

    public static int Main(string[] args) {
        if (args.Length == 0) {
            Console.WriteLine("usage: example HH:MM [HH:MM=KeyName | HH:MM=Mouse X:value ...]");
            return 1;
        }
        Build();
        Run(args[0], args[1..]);

        Console.WriteLine("Scene at the end:");
        foreach (GameObject o in Engine.objects) {
            Transform parent = o.transform.parent;
            Animation animation = o.animation;
            Console.WriteLine(o.name + ": at " + o.transform.position
                              + ", parent " + (parent == null ? "none" : parent.gameObject.name)
                              + (animation == null ? "" : ", plays [" + string.Join(", ", animation.playing) + "]"));
        }
        Console.WriteLine("Follow camera's target: " + CameraFollow.instance.target.name);
        return 0;
    }

    private static int Minutes(string time) {
        string[] hoursAndMinutes = time.Split(':');
        return int.Parse(hoursAndMinutes[0]) * 60 + int.Parse(hoursAndMinutes[1]);
    }

    private static void Path(string name, params float[] xz) {
        iTweenPath path = new GameObject("Path " + name).AddComponent<iTweenPath>();
        path.pathName = name;
        path.nodes = new Vector3[xz.Length / 2];
        for (int i = 0; i < path.nodes.Length; i++) {
            path.nodes[i] = new Vector3(xz[2 * i], 0, xz[2 * i + 1]);
        }
    }

    private static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// A character standing at (x, z), facing north, with its model (and the Animation) as the
    /// first child.
    /// </summary>
    private static GameObject Character<T>(string name, float x, float z) where T : MonoBehaviour, new() {
        GameObject character = new GameObject(name);
        Child(character, "Model").AddComponent<Animation>();
        character.transform.position = new Vector3(x, 0, z);
        character.AddComponent<T>();
        return character;
    }
}
