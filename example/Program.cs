// The host's part: plays Unity for the game's scenes, feeds the player's and the device's input
// and prints what the game shows. Usage: example [menu|hunt|swat|sdk]; no argument runs all four.
using System;
using System.Collections.Generic;
using Assets.Scripts.FPS;
using States;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Last state printed for each agent, so Watch prints only changes; entries are never removed,
    /// even across scenes.
    /// </summary>
    static Dictionary<Component, string> seen = new Dictionary<Component, string>();

    public static void Main(string[] args)
    {
        // An argument other than the four scene names runs nothing.
        string scene = args.Length > 0 ? args[0] : null;
        if (scene == null || scene == "menu")
            Menu();
        if (scene == null || scene == "hunt")
            Hunt();
        if (scene == null || scene == "swat")
            Swat();
        if (scene == null || scene == "sdk")
            Sdk();
    }

    static void Show(string text)
    {
        // Time is shown to one decimal, so 2.0167 s prints as [2.0s].
        Console.WriteLine("[" + Time.time.ToString("F1") + "s] " + text);
    }

    static void Watch(Component who, string state)
    {
        string last;
        // A first sighting prints "spawned -> state". A "root" state is recorded but not printed,
        // so the next change prints "root -> X".
        if ((!seen.TryGetValue(who, out last) || last != state) && state != "root")
            Show(who.name + ": " + (last ?? "spawned") + " -> " + state);
        seen[who] = state;
    }

    // Runs frames until the condition holds or the time is up, printing each state change.
    static void Run(float seconds, Func<bool> until = null)
    {
        // The condition is checked before each frame, so one that already holds runs no frame. The
        // budget counts unscaled frame time, so a pause (timeScale 0) still uses it up: 30 s is
        // 1800 frames.
        for (float t = 0f; t < seconds && (until == null || !until()); t += Host.FrameTime)
        {
            Host.Frame();
            // The hunt scene builds an AIContainer and the swat scene an NpcContainer; the menu
            // builds neither.
            if (AIContainer.Instance != null)
            {
                foreach (Person p in AIContainer.Instance.persons)
                    Watch(p, p._fsm._curState.name);
                foreach (Animal a in AIContainer.Instance.enemies)
                    Watch(a, a._fsm._curState.name);
            }
            if (NpcContainer.Instance != null)
            {
                foreach (BaseNPC n in NpcContainer.Instance.npcs)
                    Watch(n, n.state.ToString());
            }
        }
    }

    // NGUI's camera sends OnClick to the button under the finger.
    static void Click(GameObject button)
    {
        button.SendMessage("OnClick");
        // The frame after the click runs Start on anything the click woke.
        Host.Frame();
    }

    // The device's message to the SDK listener.
    static void Device(string method, string data)
    {
        RiseSdkListener.Instance.gameObject.SendMessage(method, data);
    }

    static MessageBox Dialog()
    {
        // A MessageBox must be showing, because its title and tip are read at once.
        MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
        Show("dialog \"" + box.title.text + "\": " + box.tip.text);
        return box;
    }

    static string Active(params GameObject[] objects)
    {
        List<string> names = new List<string>();
        foreach (GameObject go in objects)
        {
            // This reads activeSelf, so a child of a hidden panel still counts by its own flag.
            if (go.activeSelf)
                names.Add(go.name);
        }
        return string.Join(", ", names);
    }

    static void Menu()
    {
        Console.WriteLine("== menu");
        StartHunt menu = Scenes.Menu();
        Run(0.5f);
        Show("coins " + menu._coinsLbl.text + ", gift " + (menu.gift.enabled ? "on" : "off") + ", flow " + menu.flow.GetComponent<Renderer>().material.GetFloat("_uvadd").ToString("F2"));
        menu.OnOptionClick();
        Run(0.5f);
        Show("options shown: " + menu._options.gameObject.activeSelf);
        menu.OnOptionClick();
        Run(0.5f);
        Show("options shown: " + menu._options.gameObject.activeSelf);
        menu.OnGiftClick();
        Device("GetRewardAdSuccess", "1");
        Show("coins " + menu._coinsLbl.text + ", gift " + (menu.gift.enabled ? "on" : "off"));
        Click(Dialog().transform.Find("OK").gameObject);
        menu.GetCoin();
        Click(Dialog().transform.Find("FreeCoin").gameObject);
        Device("GetRewardAdSuccess", "1");
        Show("coins " + menu._coinsLbl.text);
        menu.GetCoin();
        Click(Dialog().transform.Find("Replay").gameObject);
        menu.MoreGame();
        // A press counts only during the next frame, so one frame must run after it.
        Host.Press(KeyCode.Escape);
        Run(0.1f);
        menu.OnStartClick();
    }

    static void Hunt()
    {
        Console.WriteLine("== hunt");
        GameManager game = Scenes.Hunt();
        // This is set after the scene is built, because Begin's Host.Reset clears the prefs. Awake
        // has already run, but Start has not.
        PlayerPrefs.SetInt("Coin", 1000);
        TipInit tip = UnityEngine.Object.FindObjectOfType<TipInit>();
        Show("briefing: " + tip._levelNameLbl.text + ", " + tip._levelContentLbl.text + ", enemies " + tip.EnemyIcon.Find("Num").GetComponent<UILabel>().text);
        Run(1f);
        Show("HUD: time " + game.GamePlane.txt_Time.text + ", kills " + game.GamePlane.EnemyNumLabel.text + ", coins " + game.GamePlane.GoldNumLabel.text + ", zoom " + game.GamePlane.SetValue());
        Run(2f, () => game.GamePlane._enemycome.activeSelf);
        Show("banner: enemy coming");
        // This waits up to 30 s for the player to die and the revive panel to open.
        Run(30f, () => game.RevivePanel.activeSelf);
        ShowFreeRevive revive = game.RevivePanel.GetComponent<ShowFreeRevive>();
        Show("revive dialog: " + Active(revive._dead, revive._populacedead, revive._timeout) + ", cost " + revive._costLbl.text);
        Click(revive._btn_GoOn);
        Show("revived: coins " + game.GamePlane.GoldNumLabel.text + ", dialog shown: " + game.RevivePanel.activeSelf);
        Animal dino = AIContainer.Instance.enemies[0];
        DinosaurStatus status = dino.GetComponent<DinosaurStatus>();
        // Together the two 100-point hits equal the hp of 200 set on the dinosaur's spawn.
        status.ApplyDamage(100, AS_BulletHiter.BodyRegion.Body, game.player);
        Run(2f);
        Show("dinosaur HP bar " + status._slider.value);
        status.ApplyDamage(100, AS_BulletHiter.BodyRegion.Head, game.player);
        Run(1f);
        OverPanelInit over = game.OverPanel.GetComponent<OverPanelInit>();
        Show("score " + game._CurScore + ", kills " + game.KillEnemyNum + ", headshots " + game.headShotNum);
        Show("over panel: " + Active(over._successful, over._fail, over.Home, over.Next) + ", mission " + over._missionBonus.text + ", headshot " + over._headshotBonus.text + ", total " + over._totalCoin.text + ", coins " + over._coins.text);
    }

    static void Swat()
    {
        Console.WriteLine("== swat");
        NpcContainer npcs = Scenes.Swat();
        GameManager game = GameManager.instance;
        // Begin cleared the prefs, so the coins are set again after the scene is built.
        PlayerPrefs.SetInt("Coin", 1000);
        Run(30f, () => game.RevivePanel.activeSelf);
        ShowFreeRevive revive = game.RevivePanel.GetComponent<ShowFreeRevive>();
        Show("revive dialog: " + Active(revive._dead, revive._populacedead, revive._timeout) + ", cause " + npcs.cause + ", cost " + revive._costLbl.text);
        Click(revive._btn_GoOn);
        foreach (BaseNPC npc in npcs.npcs)
            Show(npc.name + " back at " + npc.transform.position + ", " + npc.state);
        GameObject bullet = Scenes.Make("Bullet");
        bullet.tag = "Bullet";
        npcs.npcs.Find(n => n.name.StartsWith("Guard1")).gameObject.SendMessage("OnTriggerEnter", bullet.AddComponent<SphereCollider>());
        Run(3f);
        Show("player HP " + game.curHP + ", hurt effect " + game.GamePlane.HurtEffect.activeSelf);
        // The bullet kit's shots kill the target and one guard.
        npcs.npcs.Find(n => n.name.StartsWith("Target")).Dead();
        npcs.npcs.Find(n => n.name.StartsWith("Guard1")).Dead();
        Run(1f);
        OverPanelInit over = game.OverPanel.GetComponent<OverPanelInit>();
        Show("kills " + game.KillEnemyNum + ", score " + game._CurScore);
        Show("over panel: " + Active(over._successful, over._fail, over.Home, over.Next) + ", coins " + over._coins.text);
    }

    static void Sdk()
    {
        Console.WriteLine("== sdk");
        // No scene is built, so Host.Reset alone clears the previous scene's objects and prefs.
        Host.Reset();
        RiseSdk.Instance.Init();
        RiseSdkListener.OnPaymentSuccessEvent += (id, text) => Show("payment success " + id + " " + text);
        RiseSdkListener.GetRewardAdSuccessEvent += id => Show("reward " + id);
        RiseSdkListener.OnCloudHasNewMailEvent += has => Show("new mail " + has);
        RiseSdkListener.OnCloudSalesClickEvent += id => Show("sales click " + id);
        RiseSdkListener.OnAlertDlgBtnClickEvent += msg => Show("alert \"" + msg + "\"");
        Device("PaymentOnSuccess", "3:ok");
        Device("GetRewardAdSuccess", "7");
        // The next three send padded, empty and null data.
        Device("OnCloudHasNewMail", " 1 ");
        Device("OnCloudSalesClick", "");
        Device("OnAlertDlgBtnClick", null);
        RiseSdkListener.Instance.gameObject.SendMessage("OnApplicationPause", true);
        RiseSdkListener.Instance.gameObject.SendMessage("OnApplicationFocus", true);
        RiseSdkListener.Instance.gameObject.SendMessage("OnApplicationQuit");
        FacebookHelper.Instance.login();
        FacebookHelper.Instance.share("Title", "Message", "http://localhost/", "http://localhost/a.png");
        FacebookHelper.Instance.logEvent("level", 3.5);
        Show("French is " + LangCodeMap.GetCode("French") + ", Klingon is " + (LangCodeMap.GetCode("Klingon") ?? "null"));
        Show("Md5(\"abc\") " + MCryptUtil.Md5("abc"));
        // 83 s is 1 min 23 s, 3725 s is 1 h 2 min 5 s, and 83456 ms is 83.456 s.
        Show("seconds 83 -> " + TimeUtil.FormatSecondToString(83) + ", 3725 -> " + TimeUtil.FormatSecondToString(3725) + ", ms 83456 -> " + TimeUtil.FormatMilliSecondsToString(83456));
        CloudLeaderboardObject row = new CloudLeaderboardObject();
        row.idx = "3";
        row.uid = "u1";
        row.name = "Ann";
        row.score = 120;
        Show("leaderboard row: " + row);
    }
}
