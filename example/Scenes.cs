// The scenes that the scripts expect, built as the engine's editor would have saved them: the
// objects the scripts find by name, the components they get, the prefabs, and the fields set in the
// inspector, in the plainest values that let a stage be played through. Art is a blank placeholder
// sprite named after its object. The field is x in [-9, 9]; the camera starts at y 0.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // What differs between the five stages: the boss, where it waits, whether the ship turns to
    // face it (rotational) and whether it drops in (fall), and its attack.
    sealed record Stage(string Scene, string Boss, bool Rotational, bool Fall, float X, float Y, Action<GameObject> Attack);

    static readonly Stage[] stages =
    {
        new("1_OldMan", "OldMan", true, false, 7, 7, boss => Set(boss.AddComponent<OldManAttack>(), "prefab", Bolt(Vector3.left))),
        new("2_OrangeBear", "Bear", false, true, 0, 10, Bear),
        new("3_Squid", "Squid", false, false, 0, 9, boss => Set(boss.AddComponent<SquidAttack>(), "ink_prefab", Shot("Ink", "Ink", 6, Vector3.down),
            "left_tentacle", Arm("Tentacle", 6.5f), "right_tentacle", Arm("Tentacle", 6.5f), "v1", 75f, "v2", 30f)),
        new("4_Robot", "Robot", false, true, 0, 11.36f, boss => Set(boss.AddComponent<RobotAttack>(), "prefab", Bolt(Vector3.down),
            "eyes", new[] { Arm("Eye", 8), Arm("Eye", 8) }, "angularVelocity", 20f)),
        new("5_Freddy", "Freddy", true, false, 7, 7, boss => Set(boss.AddComponent<BossFinalAttack>(), "prefab", Bolt(Vector3.left))),
    };

    public static void Register()
    {
        // The project's layers; each entry names a layer and the layers it touches.
        Engine.Layers(new[] { "Default", "Player", "Laser", "Shield", "Invader", "Missile", "Boss", "BossMissile", "PawSpawn", "Ink",
                "ShieldBuff", "LaserBuff", "SlowBuff", "Wall", "KillInvader" },
            "Laser Invader Boss Wall", "Player Invader Missile Boss BossMissile PawSpawn Ink ShieldBuff LaserBuff SlowBuff",
            "Shield Invader Missile BossMissile", "Wall Missile BossMissile Ink", "KillInvader Invader");
        Engine.Register("0_MainMenu", MainMenu);
        Engine.Register("DropdownSample", Sample);
        foreach (var stage in stages)
            Engine.Register(stage.Scene, () => Build(stage));
    }

    static void MainMenu()
    {
        Obj("Main Camera").AddComponent<Camera>();
        // The strip holds a band of 8 units a boss; BackgroundUnwinding scrolls it.
        var strip = Obj("Strip", 21.9f);
        strip.AddComponent<BackgroundUnwinding>();
        var bosses = new[] { "vieux", "ours", "poulpe", "robot", "freddy" };
        for (int i = 0; i < 5; i++)
        {
            float x = 8 * i - 23.25f;
            Text("chiffre" + (i + 1), (i + 1).ToString(), x, 3, strip);
            Set(Picture(bosses[i], x, 0, strip).AddComponent<Animated>(), "animationSprites", Frames(bosses[i], 3), "animationTime", 0.5f);
            Text("Hi-Score" + (i + 1), "", x, -3, strip);
        }
        var ui = Obj("MainMenuUI");
        Set(ui.AddComponent<MainMenuUIManager>(), "_pauseMenu", Hidden(Picture("PauseMenu", 0, 0, ui)));
    }

    static void Sample()
    {
        var withPlaceholder = Obj("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(Obj("DropdownSample").AddComponent<DropdownSample>(), "text", Obj("Text").AddComponent<TextMeshProUGUI>(),
            "dropdownWithoutPlaceholder", Obj("Dropdown").AddComponent<TMP_Dropdown>(), "dropdownWithPlaceholder", withPlaceholder);
    }

    static void Build(Stage stage)
    {
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        var player = Picture("Player", 0, -4.5f, null, "Player", 0.8f);
        player.AddComponent<AudioSource>();
        var shield = Hidden(Picture("shield", 0, 0, player, "Shield", 0.8f));
        shield.AddComponent<Shield>();
        var slow = Hidden(Obj("slow"));
        Set(player.AddComponent<Player>(), "laserPrefab", Shot("Laser", "Laser", 15, Vector3.up), "shield", shield, "slow", slow, "speed", 8f);

        var ui = Obj("UI");
        Set(ui.AddComponent<UIManager>(), "chrono", Text("Chrono", "", -7, 4.5f, ui), "_pauseMenu", Hidden(Picture("PauseMenu", 0, 0, ui)));
        Text("Score", "0", 0, 4.5f, ui);
        Text("Hi-Score", "0", 7, 4.5f, ui);
        for (int i = 1; i <= 3; i++)
            Picture("HP" + i, i - 9, -5.5f, ui);

        Set(Obj("Invaders", 0, 3).AddComponent<Invaders>(), "prefabs", new[] { Enemy(), Enemy() }, "speed", AnimationCurve.Linear(0, 2, 1, 8),
            "missilePrefab", Shot("Missile", "Missile", 6, Vector3.down), "rows", 2, "columns", 4);

        var boss = Engine.Prefab(Picture(stage.Boss, stage.X, stage.Y, null, "Boss", 2));
        boss.AddComponent<AudioSource>();
        stage.Attack(boss);
        Set(Obj("Level").AddComponent<MyLevel>(), "bossPrefab", boss.AddComponent<Boss>(), "isRotationalLevel", stage.Rotational,
            "bossFallLevel", stage.Fall, "invadersRounds", 2);

        // Walls stop the shots that miss; KillInvader takes the invaders that reach the bottom.
        var borders = Obj("Borders");
        Box(Obj("Top", 0, 7.5f, borders, "Wall"), 40, 1);
        Box(Obj("Bottom", 0, -6.5f, borders, "Wall"), 40, 1);
        Box(Obj("Left", -10, 0, borders, "Wall"), 1, 40);
        Box(Obj("Right", 10, 0, borders, "Wall"), 1, 40);
        Box(Obj("KillInvader", 0, -5.5f, null, "KillInvader"), 40, 1);
        Obj("Fin", 0, -5.5f);
        foreach (var screen in new[] { "transi", "Logo", "GameOver", "GameOverText", "Sucess", "SucessText" })
            Picture(screen);
        Image("HealthBarBackground");
        Set(Image("Health").gameObject.AddComponent<BossHealthBar>(), "percentHP", 1f);

        var slowBuff = Pickup("SlowBuff");
        Set(slowBuff.AddComponent<SlowBuff>(), "slow", slow);
        Set(Obj("PowerSpawner").AddComponent<PowerSpawner>(), "main_camera", camera, "powerups", new[] { Pickup("ShieldBuff"), Pickup("LaserBuff"), slowBuff },
            "offsetminX", -8f, "offestmaxX", 8f, "fixedOffsetY", 6f, "offsetminY", -4f, "offestmaxY", 4f, "fixedOffsetX", 10f,
            "minDuration", 4f, "maxDuration", 8f);
    }

    // The bear's sprites are named so that "ours 2_1" and "ours 2_4", its striking frames, come round.
    static void Bear(GameObject boss)
    {
        var frames = Frames("ours 2", 6);
        boss.GetComponent<SpriteRenderer>().sprite = frames[0];
        Set(boss.AddComponent<Animated>(), "animationSprites", frames, "animationTime", 0.25f);
        var paw = Engine.Prefab(Picture("Paw", 0, 0, null, "PawSpawn", 1.5f));
        paw.AddComponent<Rigidbody2D>();
        Set(boss.AddComponent<OursAttack>(), "pawAttack", Engine.Prefab(Picture("Mark")), "lateralAttack", Engine.Prefab(Picture("LateralMark")),
            "pawSpawn", paw, "pawSpeed", 15f);
    }

    static Invader Enemy()
    {
        var invader = Engine.Prefab(Picture("Invader", 0, 0, null, "Invader", 0.8f));
        invader.AddComponent<AudioSource>();
        return invader.AddComponent<Invader>();
    }

    static GameObject Pickup(string layer)
    {
        var pickup = Engine.Prefab(Picture(layer, 0, 0, null, layer, 0.8f));
        pickup.AddComponent<Rigidbody2D>();
        return pickup;
    }

    static Projectile Shot(string name, string layer, float speed, Vector3 direction) =>
        Set(Engine.Prefab(Picture(name, 0, 0, null, layer, 0.4f)).AddComponent<Projectile>(), "speed", speed, "direction", direction);

    static Projectile Bolt(Vector3 direction) => Shot("Bolt", "BossMissile", 8, direction);

    // A spinning piece (tentacle, eye beam) whose far end does the harm.
    static GameObject Arm(string name, float length)
    {
        var arm = Engine.Prefab(Picture(name));
        arm.AddComponent<Rigidbody2D>();
        Picture(name + "End", 0, -length, arm, "BossMissile", 1);
        return arm;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string layer = "Default", float box = 0)
    {
        var gameObject = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y);
        return box > 0 ? Box(gameObject, box, box) : gameObject;
    }

    static GameObject Picture(string name, float x = 0, float y = 0, GameObject parent = null, string layer = "Default", float box = 0)
    {
        var gameObject = Obj(name, x, y, parent, layer, box);
        gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return gameObject;
    }

    static Sprite[] Frames(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + "_" + i }).ToArray();

    static GameObject Box(GameObject gameObject, float width, float height)
    {
        gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static TextMeshPro Text(string name, string text, float x, float y, GameObject parent)
    {
        var component = Obj(name, x, y, parent).AddComponent<TextMeshPro>();
        component.text = text;
        return component;
    }

    // Starts hidden: the boss phase fades it in.
    static Image Image(string name)
    {
        var image = Obj(name).AddComponent<Image>();
        image.color = new Color(1, 1, 1, 0);
        return image;
    }

    // Sets fields as the inspector does, private serialized ones too.
    static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        return target;
    }
}
