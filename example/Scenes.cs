// The host's part: builds each of the game's scenes as its scene file would (objects, scripts,
// inspector values, tags and prefabs) and wakes it as a scene load does. The tests reuse it.
using Assets.Scripts.FPS;
using SimpleAI.Navigation;
using States;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// This is the inactive scene root from Begin. Make puts everything under it, so nothing wakes
    /// before Wake.
    /// </summary>
    static GameObject root;

    // A new object under the scene (or parent), asleep until the scene wakes.
    public static GameObject Make(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        // Begin must run first; while root is null this throws.
        go.transform.parent = (parent ?? root).transform;
        go.transform.position = position;
        return go;
    }

    public static T Make<T>(string name, GameObject parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        return Make(name, parent, position).AddComponent<T>();
    }

    // A new world with a sleeping scene root; Wake runs Awake and OnEnable in building order.
    public static void Begin(string name)
    {
        // This also clears PlayerPrefs, Resources and time, so each scene starts with no stored
        // coins.
        Host.Reset();
        root = new GameObject(name);
        root.SetActive(false);
    }

    public static void Wake()
    {
        // Every field must be set before this. GameManager.Awake, for one, reads FPSCamera.
        root.SetActive(true);
    }

    // A prefab is built inactive: its scripts wake only in its clones.
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        // This stays inactive under an active parent, so its scripts wake only when it is shown.
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    public static StartHunt Menu()
    {
        Begin("Menu");
        GameObject options = Make("Options");
        // The 0.3 s is under the 0.5 s the menu example waits after each options click.
        options.AddComponent<UITweener>().duration = 0.3f;
        options.AddComponent<Options>();
        StartHunt menu = Make<StartHunt>("StartHunt");
        menu._options = options.GetComponent<Options>();
        menu._coinsLbl = Make<UILabel>("Coins");
        menu.flow = Make("Flow");
        menu.flow.AddComponent<Renderer>();
        menu.gift = Make<SphereCollider>("Gift");
        menu.weaponPath = "Weapons";
        menu.levelPath = "Levels";
        Wake();
        return menu;
    }

    // The level session shared by the hunt and the swat scenes: player, camera, HUD, revive and
    // over panels, one mission of one kill.
    static GameManager Session()
    {
        GameObject player = Make("Player", null, new Vector3(0, 0, -5));
        player.tag = "MainPlayer";
        // Make sets the world position after parenting, so this lands at local (0, 1.6, 0) under
        // the player at z -5. That local value is the shake baseline GameManager saves.
        GameObject camera = Make("FPSCamera", player, new Vector3(0, 1.6f, -5));
        camera.tag = "FPSCamera";
        camera.AddComponent<Camera>();
        UIInit hud = Make<UIInit>("HUD");
        hud.txt_Time = Make<UILabel>("Label", Make("Time", hud.gameObject));
        hud.txt_Score = Make<UILabel>("Score", hud.gameObject);
        hud.EnemyNumLabel = Make<UILabel>("Num", Make("Enemy", hud.gameObject));
        hud.CarNumLabel = Make<UILabel>("Num", Make("Car", hud.gameObject));
        hud.ScoreNumLabel = Make<UILabel>("Num", Make("ScoreRow", hud.gameObject));
        hud.EnemyTransform = hud.EnemyNumLabel.transform.parent;
        hud.CarTransform = hud.CarNumLabel.transform.parent;
        hud.ScoreTransform = hud.ScoreNumLabel.transform.parent;
        hud.GoldNumLabel = Make<UILabel>("Gold", hud.gameObject);
        hud.HurtEffect = Make("HurtEffect", hud.gameObject);
        hud.zoomSlider = Make<UISlider>("ZoomSlider", hud.gameObject);
        hud.zoomLbl = Make<UILabel>("Zoom", hud.gameObject);
        hud.touchPad = Make<ETCTouchPad>("TouchPad", hud.gameObject);
        // It starts hidden; the hunt example waits for it to turn active.
        hud._enemycome = Hidden("EnemyCome", hud.gameObject);
        Make<EventsHandle>("EventsHandle");
        // The revive and over panels start hidden. ShowFree opens the first, and KillEnemy or
        // GameOver opens the second.
        GameObject revive = Hidden("Revive", null);
        ShowFreeRevive free = revive.AddComponent<ShowFreeRevive>();
        free._timeout = Hidden("Timeout", revive);
        free._dead = Hidden("Dead", revive);
        free._populacedead = Hidden("PopulaceDead", revive);
        free._btn_FreeView = Make("FreeView", revive);
        free._btn_Cancle = Make("Cancel", revive);
        free._btn_GoOn = Make("GoOn", revive);
        free.SharePanel = Make("Share", revive);
        free._timeSlider = Make<UISlider>("TimeSlider", revive);
        free._costLbl = Make<UILabel>("Cost", revive);
        GameObject over = Hidden("Over", null);
        OverPanelInit end = over.AddComponent<OverPanelInit>();
        end._missionBonus = Make<UILabel>("MissionBonus", over);
        end._headshotBonus = Make<UILabel>("HeadshotBonus", over);
        end._totalCoin = Make<UILabel>("TotalCoin", over);
        end._coins = Make<UILabel>("Coins", over);
        end._successful = Make("Successful", over);
        end._success = Make("Success", over);
        end._fail = Make("Fail", over);
        end.Home = Make("Home", over);
        end.Next = Make("Next", over);
        GameManager game = Make<GameManager>("GameManager");
        game.GamePlane = hud;
        game.player = player;
        game.FPSCamera = camera;
        game.UICamera = Make<Camera>("UICamera");
        game.enemyHpSliderParent = Make("HpSliders");
        game.RevivePanel = revive;
        game.OverPanel = over;
        game.LevelDatas = new LevelData();
        // curLevel stays 0, so KillEnemy reads this mission, and one kill meets its kill count.
        game.LevelDatas.Missions = new Mission[] { new Mission() };
        game.LevelDatas.Missions[0].KillEnemy = 1;
        return game;
    }

    // A creature's body: animation, sound, collider, renderer, navigation and its root bone.
    static GameObject Body(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<Animation>();
        go.AddComponent<AudioSource>();
        go.AddComponent<Renderer>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<NavigationAgentComponent>();
        go.AddComponent<SteeringAgentComponent>();
        go.AddComponent<PathAgentComponent>();
        go.AddComponent<FootprintComponent>();
        go.AddComponent<Interaction>();
        Make("Root_M", Make("Main", go));
        return go;
    }

    internal static PersonSpawn Civilian(string name, string startState, int courage, Vector3 position)
    {
        GameObject prefab = Body(name);
        PersonStatus status = prefab.AddComponent<PersonStatus>();
        status.hp = 100;
        status._walkSpeed = 1.5f;
        status._runSpeed = 4f;
        // "Level" must already exist under the root; otherwise Find gives null and this throws.
        PersonSpawn spawn = Make<PersonSpawn>(name + "Spawn", root.transform.Find("Level").gameObject);
        spawn.personPrefab = prefab;
        spawn.spawnPoint = Make("Point", spawn.gameObject, position);
        spawn.startState = startState;
        spawn._courage = courage;
        return spawn;
    }

    // A hunt level: a timid and a brave civilian near the player, a dinosaur that comes from the
    // north after two seconds and patrols towards them.
    public static GameManager Hunt()
    {
        Begin("Hunt");
        GameManager game = Session();
        AIContainer ai = Make("AIContainer").AddComponent<AudioSource>().gameObject.AddComponent<AIContainer>();
        ai.safeAreas = new GameObject[] { Make("SafeArea", null, new Vector3(40, 0, -40)) };
        ai.bloodProject = Prefab("Blood");
        Make<ObstacleGridComponent>("PathGridWithObstacles");
        GameObject level = Make("Level");
        Make<PathManagerComponent>("PathManager", level).m_pathGrid = new PathGrid(new Vector3(-50, 0, -50), 20, 20, 5f);
        Civilian("Timid", "Idle", 20, new Vector3(0, 0, 5));
        Civilian("Brave", "Chat", 80, new Vector3(8, 0, 6));
        GameObject dino = Body("Dinosaur");
        dino.AddComponent<Rigidbody>();
        dino.AddComponent<DinosaurStatus>();
        Make("HpSlider", dino, new Vector3(0, 3, 0));
        // The spawn is 40 from the player (z 35 against -5), exactly the hearRange below.
        DinosaurSpawn spawn = Make<DinosaurSpawn>("DinosaurSpawn", level, new Vector3(0, 0, 35));
        // This faces -z, from the north end toward the player and the civilians.
        spawn.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
        spawn.personPrefab = dino;
        spawn.finalObject = game.player;
        spawn.hpSliderPrefab = Prefab("HpBar");
        spawn.hpSliderPrefab.AddComponent<UISlider>();
        spawn.hpSliderPrefab.AddComponent<UIFollowTarget>();
        spawn.startState = "Walk";
        spawn.walktype = WalkType.Patrol;
        spawn.patrolPoint = new GameObject[] { Make("North", level, new Vector3(0, 0, 35)), Make("South", level, new Vector3(0, 0, 0)) };
        spawn.hp = 200;
        // A hit of 100 against maxHP 100 leaves curHP at 0, which HurtPlayer treats as death.
        spawn.damage = 100;
        spawn.walkSpeed = 3f;
        spawn.runSpeed = 6f;
        spawn.hearRange = 40f;
        spawn.sensingRange = 15f;
        // The hunt example waits up to 2 s for the enemy banner, matching this delay.
        spawn.delay = 2f;
        TipInit tip = Make<TipInit>("Tip");
        tip.EnemyIcon = Make("EnemyIcon", tip.gameObject).transform;
        Make<UILabel>("Num", tip.EnemyIcon.gameObject);
        tip.CarIcon = Make("CarIcon", tip.gameObject).transform;
        tip.Score = Make("ScoreIcon", tip.gameObject).transform;
        tip._levelNameLbl = Make<UILabel>("Name", tip.gameObject);
        tip._levelContentLbl = Make<UILabel>("Content", tip.gameObject);
        tip._levelScoreLbl = Make<UILabel>("Score", tip.gameObject);
        tip._levelDescribe = Hidden("Describe", tip.gameObject).AddComponent<UILabel>();
        Wake();
        return game;
    }

    static GameObject[] Nodes(params float[] xs)
    {
        GameObject[] nodes = new GameObject[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            // Every node lies on the line z = 20; only x varies.
            nodes[i] = Make("Node", null, new Vector3(xs[i], 0, 20));
        }
        return nodes;
    }

    public static NPCSpawner Spawner(string name, BaseNPC.NPCType type, Line.Mode mode, params float[] xs)
    {
        GameObject npc = Prefab(name);
        npc.AddComponent<Animation>();
        npc.AddComponent<AudioSource>();
        npc.AddComponent<NJGMapItem>();
        npc.AddComponent<SphereCollider>().isTrigger = true;
        Make<Camera>("Camera", npc, new Vector3(0, 1.6f, 0));
        NPCSpawner spawner = Make<NPCSpawner>(name + "Spawner");
        spawner.type = type;
        spawner.mode = mode;
        spawner.Npcs = new GameObject[] { npc };
        spawner.nodes = Nodes(xs);
        return spawner;
    }

    // The NPC module: civilians that idle, chat and wander, two armed guards alerted together,
    // and a target that walks off a Once line.
    public static NpcContainer Swat()
    {
        Begin("Swat");
        // The result is not kept here; Program reads GameManager.instance, which Awake sets when
        // Wake runs.
        Session();
        NpcContainer npcs = Make<NpcContainer>("NpcContainer");
        npcs.Clips = new string[] { "Idle", "Walk", "Observe", "Death" };
        npcs.EnemyClips = new string[] { "Aim", "Walk", "Shoot", "Death" };
        Spawner("Idler", BaseNPC.NPCType.Idle, Line.Mode.Loop, -10, -8);
        Spawner("Chatter", BaseNPC.NPCType.Chat, Line.Mode.Loop, -6, -4);
        Spawner("Wanderer", BaseNPC.NPCType.MoveAround, Line.Mode.Loop, -2, 0);
        for (int i = 1; i <= 2; i++)
        {
            // Guard1 gets nodes at x 11 and 13, Guard2 at 12 and 14; both share group 1.
            NPCSpawner guard = Spawner("Guard" + i, BaseNPC.NPCType.Idle, Line.Mode.Loop, 10 + i, 12 + i);
            guard.isEnemy = guard.haveGun = guard.chain = true;
            guard.group = 1;
        }
        // This line runs from x 2 to x 8 and is walked once.
        NPCSpawner target = Spawner("Target", BaseNPC.NPCType.Move, Line.Mode.Once, 2, 8);
        target.isEnemy = target.isTarget = true;
        Wake();
        return npcs;
    }
}
