// The host's part: builds the level in code, as the engine would load its scene, and runs frames
// from typed input lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Build fills these on each scene load, so after a reload they point at the new objects, and
    /// Status and the tests read them from here.
    /// </summary>
    public static GameObject player, camera, pistol, door, key, enemy;

    static void Main()
    {
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    public static void Load()
    {
        // The indexer assigns, so calling Load again replaces the builder instead of failing on a
        // duplicate key.
        SceneManager.builders[0] = Build;
        // Objects from an earlier load still run that zero-length frame before LoadPending clears
        // them and calls Build, and the new objects' Start methods wait for the next Step.
        SceneManager.LoadScene(0);
        // A scene is loaded at the end of a frame, so an empty frame brings it in.
        Engine.Step(0f);
    }

    /// <summary>
    /// Runs inside LoadPending at the end of a frame, so every component here is added before any
    /// Start is called.
    /// </summary>
    public static void Build()
    {
        Create("Floor", "Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100)).AddComponent<BoxCollider>();

        player = Create("Player", "Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<PlayerController>();
        AddHealth(player);

        camera = Create("Camera", "MainCamera", new Vector3(0, 0.4f, 0), new Vector3(1, 1, 1));
        // Parent is a plain field in this engine, so the camera's localPosition stays an offset
        // from the player, and the player's y scale of 2 puts it at world height 1 + 2 × 0.4 =
        // 1.8.
        camera.transform.parent = player.transform;
        camera.AddComponent<CameraMoveUpAndDown>();

        pistol = Create("Pistol", "Pistol", new Vector3(0.3f, -0.1f, 0.5f), new Vector3(1, 1, 1));
        pistol.transform.parent = camera.transform;
        pistol.AddComponent<PistolScript>().camera = camera;
        pistol.AddComponent<AudioSource>();
        pistol.AddComponent<ParticleSystem>();

        Create("Ammo", "DisplayAmmo", new Vector3(), new Vector3(1, 1, 1)).AddComponent<Text>();
        Create("Keys", "DisplayKeys", new Vector3(), new Vector3(1, 1, 1)).AddComponent<Text>().text = "Keys: 0";

        key = Create("Key", "Key", new Vector3(3, 1, 0), new Vector3(0.5f, 0.5f, 0.5f));
        // Raycast hits a collider only when its layer's bit is in the mask, so the key is found
        // only by masks that contain 1 << 8 (256).
        key.layer = 8;
        // As a trigger, the key has OnTriggerStay called on its scripts each frame for every
        // collider that overlaps its box.
        key.AddComponent<BoxCollider>().isTrigger = true;
        key.AddComponent<KeyScript>();

        door = Create("Door", "Untagged", new Vector3(1.5f, 1, -2), new Vector3(1, 2, 0.2f));
        door.AddComponent<BoxCollider>();
        door.AddComponent<DoorScript>();

        enemy = Create("Enemy", "Enemy", new Vector3(0, 1, 10), new Vector3(1, 2, 1));
        enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
        enemy.AddComponent<BoxCollider>();
        AddHealth(enemy);
        enemy.AddComponent<EnemyController>();
        enemy.AddComponent<EnemyAttack>();
        enemy.AddComponent<NavMeshAgent>();
    }

    static GameObject Create(string name, string tag, Vector3 position, Vector3 scale)
    {
        GameObject created = new GameObject(name);
        created.tag = tag;
        created.transform.localPosition = position;
        created.transform.localScale = scale;
        return created;
    }

    static void AddHealth(GameObject owner)
    {
        HealthScript health = owner.AddComponent<HealthScript>();
        health.slider = new GameObject("Health bar").AddComponent<Slider>();
        health.slider.value = health.Health;
    }

    // One line: an optional count of frames, then axes as Name=value ("_" for a space) and keys,
    // held for those frames.
    public static void Run(string line)
    {
        // An empty line gives no tokens, which means one frame with no keys or axes held.
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // TryParse sets frames to 0 when the first token is not a number, so counted decides and
        // frames does not; "0 e" holds e but runs no frame.
        bool counted = tokens.Length > 0 && int.TryParse(tokens[0], out frames);
        // "Mouse_X=10" becomes ["Mouse X", "10"]; a token with two '=' signs splits into three and
        // is dropped by both filters below.
        string[][] held = tokens.Skip(counted ? 1 : 0).Select(t => t.Replace('_', ' ').Split('=')).ToArray();
        // ToDictionary throws on a repeated axis name, and float.Parse throws on a value that is
        // not an invariant-culture number.
        Input.Hold(held.Where(t => t.Length == 1).Select(t => t[0]), held.Where(t => t.Length == 2).ToDictionary(t => t[0], t => float.Parse(t[1], CultureInfo.InvariantCulture)));
        for (int frame = 0; frame < (counted ? frames : 1); frame++)
        {
            // Each frame is 0.02 s, so a count of 50 is one second.
            Engine.Step(0.02f);
        }
    }

    static string Status()
    {
        // eulerAngles lies within 0 to 360, so a pitch of 350 is shown as -10.
        float pitch = camera.transform.localRotation.eulerAngles.x;
        HealthScript enemyHealth = enemy.GetComponent<HealthScript>();
        object attacking = typeof(EnemyAttack).GetField("isAttacking", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy.GetComponent<EnemyAttack>());
        // The enemy field keeps the destroyed object, so only the tag search shows whether the
        // enemy is gone.
        return FormattableString.Invariant($"position {player.transform.position} yaw {player.transform.rotation.eulerAngles.y:F1} pitch {(pitch > 180 ? pitch - 360 : pitch):F1} scale y {player.transform.localScale.y} velocity y {player.GetComponent<Rigidbody>().velocity.y} | ")
            + $"{HudText("DisplayKeys")} | {HudText("DisplayAmmo")} | health {player.GetComponent<HealthScript>().Health} | enemy "
            + (GameObject.FindGameObjectWithTag("Enemy") == null ? "gone" : $"health {enemyHealth.Health} destination {enemy.GetComponent<NavMeshAgent>().destination} attacking {attacking}")
            + FormattableString.Invariant($" | door {door.transform.rotation.eulerAngles.y:F0}");
    }

    static string HudText(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag).GetComponent<Text>().text;
    }
}
