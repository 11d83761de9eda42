/*
 * Tests the NPC side of the shooting scene: spawning from spawners, walking along lines, alerts
 * from bullet hits, damage to the player, revive and the mission win. Most tests build the scene
 * through Swat and then drive time with Host.Frame, Host.Run or RunUntil. They then assert on NPC
 * state and position and on the panels of GameManager.instance. NPCs are looked up by the name of
 * the spawned object, so every lookup depends on the "(Clone)" suffix that instantiated copies
 * carry.
 */
using System;
using Assets.Scripts.FPS;
using UnityEngine;
using Xunit;

public class NpcTests : GameTest
{
    /// <summary>
    /// Builds the scene and steps two frames before returning; the callers read npcs.npcs straight
    /// away, so the spawned NPCs are expected to exist by then.
    /// </summary>
    static NpcContainer Swat()
    {
        NpcContainer npcs = Scenes.Swat();
        Host.Frame();
        Host.Frame();
        return npcs;
    }

    static BaseNPC Npc(string name)
    {
        // Returns null when no NPC of that name is in the container, for example a runner that has
        // already left its line.
        return NpcContainer.Instance.npcs.Find(n => n.name == name + "(Clone)");
    }

    /// <summary>
    /// Steps one frame at a time until done() holds or the time budget is spent, adding
    /// Host.FrameTime per frame; with a frame time of 0.02, a 5-second limit allows 250 frames.
    /// done() is evaluated once more for the assert, so it must be free of side effects.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds = 30f)
    {
        for (float t = 0f; t < seconds && !done(); t += Host.FrameTime)
        {
            Host.Frame();
        }
        Assert.True(done());
    }

    /// <summary>
    /// Simulates a hit by passing a fresh collider to the NPC's OnTriggerEnter; the tag set on that
    /// object decides how the NPC treats the hit.
    /// </summary>
    static void Shoot(BaseNPC npc, string tag)
    {
        GameObject shot = Scenes.Make(tag);
        shot.tag = tag;
        npc.gameObject.SendMessage("OnTriggerEnter", shot.AddComponent<SphereCollider>());
    }

    [Fact]
    public void SpawnersMakeTheirTypeOfNpcMarkedAndAlertable()
    {
        NpcContainer npcs = Swat();
        // Six NPCs come from the scene's spawners; Guard2 is the one not type-checked here and is
        // used in the alert test.
        Assert.Equal(6, npcs.npcs.Count);
        Assert.IsType<IdleNPC>(Npc("Idler"));
        Assert.IsType<ChatNPC>(Npc("Chatter"));
        Assert.IsType<MoveAroundNpc>(Npc("Wanderer"));
        Assert.IsType<IdleNPC>(Npc("Guard1"));
        Assert.IsType<MoveNPC>(Npc("Target"));
        Assert.Equal(4, Npc("Idler").GetComponent<NJGMapItem>().type);
        Assert.Equal(2, Npc("Guard1").GetComponent<NJGMapItem>().type);
        Assert.Equal(2, Npc("Target").GetComponent<NJGMapItem>().type);
        // The guard's trigger sphere takes its radius from its spawner's alertArea.
        Assert.Equal(GameObject.Find("Guard1Spawner").GetComponent<NPCSpawner>().alertArea, Npc("Guard1").GetComponent<SphereCollider>().radius);
        // Only the moving target carries an Arrow child, at (2,3,20): 3 units above its start at
        // (2,0,20).
        Assert.Equal(new Vector3(2, 3, 20), Npc("Target").transform.Find("Arrow(Clone)").position);
        Assert.Null(Npc("Guard1").transform.Find("Arrow(Clone)"));
        Assert.Equal(new Vector3(-10, 0, 20), Npc("Idler").transform.position);
        Assert.All(npcs.npcs, n => Assert.Equal(BaseNPC.NPCState.Idle, n.state));
        // This hostage spawner is added after the scene has started. Three seconds later a seventh
        // NPC exists and the container's hostage field points to it.
        Scenes.Spawner("Hostage", BaseNPC.NPCType.Hostage, Line.Mode.Loop, 20, 22).SpawnOnce = false;
        Host.Run(3f);
        Assert.Equal(7, npcs.npcs.Count);
        Assert.Same(npcs.hostage, Npc("Hostage"));
        Assert.Equal(BaseNPC.NPCState.Idle, npcs.hostage.state);
    }

    [Fact]
    public void MoveNpcWalksAlongItsLine()
    {
        Swat();
        BaseNPC target = Npc("Target");
        // The target starts at x=2 and is at about 3.8 one second later, so it walks at roughly
        // 1.7 to 1.9 units per second along x, with z fixed at 20.
        RunUntil(() => target.state == BaseNPC.NPCState.Walk, 5f);
        Assert.Equal(2f, target.transform.position.x, 1);
        Host.Run(1f);
        Assert.InRange(target.transform.position.x, 3.7f, 3.9f);
        Assert.Equal(20f, target.transform.position.z);
    }

    [Fact]
    public void TargetRunningOutOfItsLineOpensRevive()
    {
        NpcContainer npcs = Swat();
        GameManager game = GameManager.instance;
        BaseNPC target = Npc("Target");
        // Running off the end of its line records RunOut, pauses time and shows revive; the target
        // is hidden but stays in the list so revive can restore it.
        RunUntil(() => game.RevivePanel.activeSelf);
        Assert.Equal(NpcContainer.CauseOfLose.RunOut, npcs.cause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.IsGamePause);
        Assert.False(target.gameObject.activeSelf);
        Assert.Contains(target, npcs.npcs);
    }

    [Fact]
    public void ReviveResetsNpcsButNotDeadEnemies()
    {
        NpcContainer npcs = Swat();
        GameManager game = GameManager.instance;
        // Enough coins for a paid revive, since the Level-mode price of 600 is pinned in
        // PanelTests.
        PlayerPrefs.SetInt("Coin", 1000);
        BaseNPC target = Npc("Target"), wanderer = Npc("Wanderer"), guard = Npc("Guard1");
        // Two kills are required, so killing only the guard does not win and the level runs on
        // until the target runs out.
        game.LevelDatas.Missions[0].KillEnemy = 2;
        guard.Dead();
        RunUntil(() => game.RevivePanel.activeSelf);
        // Confirms that the wanderer has moved, so the later equality shows that revive put it
        // back.
        Assert.NotEqual(wanderer.SpawnPos, wanderer.transform.position);
        Click(game.RevivePanel.GetComponent<ShowFreeRevive>()._btn_GoOn);
        Assert.False(game.RevivePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(NpcContainer.CauseOfLose.None, npcs.cause);
        Assert.True(target.gameObject.activeSelf);
        Assert.Equal(new Vector3(2, 0, 20), target.transform.position);
        Assert.Equal(wanderer.SpawnPos, wanderer.transform.position);
        Assert.Equal(BaseNPC.NPCState.Idle, target.state);
        Assert.Equal(BaseNPC.NPCState.Idle, wanderer.state);
        // Dead enemies stay dead through revive, so their kills keep counting toward the mission.
        Assert.Equal(BaseNPC.NPCState.Dead, guard.state);
        RunUntil(() => target.state == BaseNPC.NPCState.Walk, 5f);
        Host.Run(0.5f);
        Assert.True(target.gameObject.activeSelf);
        // Half a second after walking again from x=2, the target is at about 3.
        Assert.InRange(target.transform.position.x, 2.5f, 3.5f);
    }

    [Fact]
    public void KilledHostageOpensReviveAfterADelayAndIsRevived()
    {
        NpcContainer npcs = Swat();
        GameManager game = GameManager.instance;
        BaseNPC hostage = Npc("Idler");
        // The Idler counts as a hostage: its death sets KillHostage and pauses the game at once,
        // while the revive panel waits.
        hostage.Dead();
        Assert.Equal(BaseNPC.NPCState.Dead, hostage.state);
        Assert.Equal(NpcContainer.CauseOfLose.KillHostage, npcs.cause);
        Assert.True(game.IsGamePause);
        // The panel is still hidden at 0.55 s and is shown by 0.65 s, which brackets the delay.
        Host.Run(0.55f);
        Assert.False(game.RevivePanel.activeSelf);
        Host.Run(0.1f);
        Assert.True(game.RevivePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        game.FreeRevive();
        Assert.Equal(BaseNPC.NPCState.Idle, hostage.state);
    }

    [Fact]
    public void BulletAlertsItsNpcAndAChainedGroupTogether()
    {
        Swat();
        BaseNPC idler = Npc("Idler"), chatter = Npc("Chatter"), guard1 = Npc("Guard1"), guard2 = Npc("Guard2");
        // An Untagged hit is ignored: the chatter stays Idle.
        Shoot(chatter, "Untagged");
        // A bullet puts only the NPC it hits into Observe, and that NPC moves away from its spawn
        // x of -10.
        Shoot(idler, "Bullet");
        Host.Run(0.5f);
        Assert.Equal(BaseNPC.NPCState.Observe, idler.state);
        Assert.True(idler.transform.position.x > -9.5f);
        Assert.Equal(BaseNPC.NPCState.Idle, chatter.state);
        Assert.Equal(BaseNPC.NPCState.Idle, guard1.state);
        Assert.Equal(BaseNPC.NPCState.Idle, guard2.state);
        // Guard1 and Guard2 both turn to Observe within one frame of a single hit, while the
        // chatter, outside their group, does not.
        Shoot(guard1, "Bullet");
        Host.Frame();
        Assert.Equal(BaseNPC.NPCState.Observe, guard1.state);
        Assert.Equal(BaseNPC.NPCState.Observe, guard2.state);
        Assert.Equal(BaseNPC.NPCState.Idle, chatter.state);
    }

    [Fact]
    public void AlertedArmedEnemiesHurtThePlayerUntilTheHeroIsDead()
    {
        Swat();
        GameManager game = GameManager.instance;
        Shoot(Npc("Guard1"), "Bullet");
        // The alerted guard hurts the player by 20 per second, from 100 to 80 within 1.1 s and to
        // 60 after another second; the hurt effect shows meanwhile.
        Host.Run(1.1f);
        Assert.Equal(80, game.curHP);
        Assert.True(game.GamePlane.HurtEffect.activeSelf);
        Host.Run(1f);
        Assert.Equal(60, game.curHP);
        // With HP already at 0, further hits leave it at 0 instead of taking it below zero.
        game.curHP = 0;
        Host.Run(2f);
        Assert.Equal(0, game.curHP);
    }

    [Fact]
    public void RepeatingSpawnerReplacesAnNpcThatLeftItsLine()
    {
        // Builds a minimal scene by hand: a container with its clip names and one repeating Move
        // spawner on a Once line from 0 to 1, with a one-second interval.
        Scenes.Begin("Npc");
        NpcContainer npcs = Scenes.Make<NpcContainer>("NpcContainer");
        npcs.Clips = new string[] { "Idle", "Walk", "Observe", "Death" };
        NPCSpawner spawner = Scenes.Spawner("Runner", BaseNPC.NPCType.Move, Line.Mode.Once, 0, 1);
        spawner.SpawnOnce = false;
        spawner.splineIntervel = 1f;
        Scenes.Wake();
        Host.Frame();
        BaseNPC first = Npc("Runner");
        // The runner leaves the end of its Once line and is removed; Unity's overloaded == lets
        // the destroyed object compare equal to null.
        RunUntil(() => npcs.npcs.Count == 0);
        Assert.True(first == null);
        // The replacement appears between 0.9 and 1.1 s after removal, matching splineIntervel, at
        // (0,0,20).
        Host.Run(0.9f);
        Assert.Empty(npcs.npcs);
        Host.Run(0.2f);
        Assert.Single(npcs.npcs);
        Assert.Equal(new Vector3(0, 0, 20), npcs.npcs[0].transform.position);
    }

    [Fact]
    public void NoNpcSpawnsOnceAGunWasFired()
    {
        // A gun fired before the scene starts keeps the spawners from producing any NPC.
        Global.gunshooted = true;
        NpcContainer npcs = Swat();
        Assert.Empty(npcs.npcs);
    }

    [Fact]
    public void WalkingNpcHitByABulletRunsAlongItsLine()
    {
        Swat();
        BaseNPC target = Npc("Target");
        RunUntil(() => target.state == BaseNPC.NPCState.Walk, 5f);
        // The hit target turns to Observe and then covers more than 1.5 units in 0.5 s, over 3 per
        // second, faster than its walk of under 2.
        Shoot(target, "Bullet");
        Host.Frame();
        Assert.Equal(BaseNPC.NPCState.Observe, target.state);
        float x = target.transform.position.x;
        Host.Run(0.5f);
        Assert.True(target.transform.position.x - x > 1.5f);
    }

    [Fact]
    public void AlertedWandererStaysInItsWanderArea()
    {
        Swat();
        BaseNPC wanderer = Npc("Wanderer");
        // After two alerts in a row, each waited out, the wanderer must still be within 3 units of
        // SpawnPos on x and z.
        for (int i = 0; i < 2; i++)
        {
            Shoot(wanderer, "Bullet");
            Host.Frame();
            Assert.Equal(BaseNPC.NPCState.Observe, wanderer.state);
            RunUntil(() => wanderer.state != BaseNPC.NPCState.Observe, 10f);
        }
        Vector3 away = wanderer.transform.position - wanderer.SpawnPos;
        Assert.InRange(away.x, -3f, 3f);
        Assert.InRange(away.z, -3f, 3f);
    }

    [Fact]
    public void KilledEnemiesCountOnTheHudAndWinTheMission()
    {
        Swat();
        GameManager game = GameManager.instance;
        // With two kills required, the first death leaves the over panel hidden; after the second,
        // the HUD shows 2 kills and a score of 200, and the success panel is shown.
        game.LevelDatas.Missions[0].KillEnemy = 2;
        Npc("Guard1").Dead();
        Assert.False(game.OverPanel.activeSelf);
        Npc("Target").Dead();
        Host.Frame();
        Assert.StartsWith("2/", game.GamePlane.EnemyNumLabel.text);
        Assert.Equal("200", game.GamePlane.txt_Score.text);
        Assert.True(game.OverPanel.GetComponent<OverPanelInit>()._successful.activeSelf);
    }
}
