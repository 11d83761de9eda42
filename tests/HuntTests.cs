/*
 * Plays the hunt scene through the engine host and follows dinosaurs and civilians through their
 * named FSM states. It also checks side effects on score, health bars, blast damage and the revive
 * panel. Helpers read a character's state name, find a civilian by name prefix, wait out the spawn
 * delay, or copy the spawner to get two dinosaurs. Track steps frame by frame and records each
 * change of state, so a test can compare a whole sequence. Tests often set positions or stats
 * directly and then run frames, giving the AI an update in which to react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using States;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Region = AS_BulletHiter.BodyRegion;

public class HuntTests : GameTest
{
    internal static string State(BaseAI ai)
    {
        return ai._fsm._curState.name;
    }

    internal static Person Civilian(string name)
    {
        // Find returns the first person whose name starts with the prefix, or null when none does.
        return AIContainer.Instance.persons.Find(p => p.name.StartsWith(name));
    }

    internal static Animal Spawned()
    {
        // The spawn delay lies between 1.9 and 2.1 seconds, as DinosaurSpawnsAfterItsDelay pins
        // down.
        Host.Run(2.1f);
        return AIContainer.Instance.enemies[0];
    }

    static List<Animal> TwoDinosaurs()
    {
        GameObject spawn = GameObject.Find("DinosaurSpawn");
        // The copy at (15, 0, 35) sits under the same parent, so the same 2.1 seconds spawns a
        // second dinosaur. The return is the live enemies list, not a snapshot.
        GameObject copy = (GameObject)Object.Instantiate(spawn, new Vector3(15, 0, 35), spawn.transform.rotation);
        copy.transform.parent = spawn.transform.parent;
        Host.Run(2.1f);
        return AIContainer.Instance.enemies;
    }

    static List<string> Track(BaseAI ai, float seconds, Func<bool> until)
    {
        List<string> states = new List<string> { State(ai) };
        // until is tested before each frame and t grows by Host.FrameTime, so the loop stops on
        // the first frame the condition holds or after the given game time. The first entry is the
        // state before any frame; Walk, Walk, Chase frames record just Walk, Chase.
        for (float t = 0f; t < seconds && !until(); t += Host.FrameTime)
        {
            Host.Frame();
            if (states[states.Count - 1] != State(ai))
                states.Add(State(ai));
        }
        return states;
    }

    static void Shoot(GameManager game)
    {
        // The event's obj is the player, which a dinosaur that hears the shot takes as its chase
        // target.
        AIContainer.Instance.BroadCastToEnemies(new StateEvent { msg = States.EventType.PlayerShoot, obj = game.player });
    }

    [Fact]
    public void DinosaurSpawnsAfterItsDelay()
    {
        GameManager game = Scenes.Hunt();
        // gunshooted is set beforehand so the test can see the spawn clear it.
        Global.gunshooted = true;
        Host.Run(1.9f);
        Assert.Empty(AIContainer.Instance.enemies);
        Assert.Equal(0, game.enemyHpSliderParent.transform.childCount);
        Host.Run(0.2f);
        Animal dino = Assert.Single(AIContainer.Instance.enemies);
        Assert.Equal("Walk", State(dino));
        Assert.Equal(1, game.enemyHpSliderParent.transform.childCount);
        Assert.False(game.enemyHpSliderParent.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(game.GamePlane._enemycome.activeSelf);
        Assert.False(Global.gunshooted);
    }

    [Fact]
    public void DinosaurChasesAndKillsACivilianThenGoesBackToItsStartState()
    {
        GameManager game = Scenes.Hunt();
        Animal dino = Spawned();
        // The run ends once the revive panel opens after the dinosaur kills a civilian. Take(3)
        // checks only the opening Walk, Chase, Attack.
        List<string> states = Track(dino, 20f, () => game.RevivePanel.activeSelf);
        Assert.Equal(new[] { "Walk", "Chase", "Attack" }, states.Take(3));
        Person timid = Civilian("Timid");
        Assert.Equal("Death", State(timid));
        Assert.Same(timid, game.person);
        Assert.True(game.RevivePanel.GetComponent<ShowFreeRevive>()._populacedead.activeSelf);
        // One frame after the kill the dinosaur is back in Walk, its start state.
        Host.Frame();
        Assert.Equal("Walk", State(dino));
    }

    [Fact]
    public void GunshotInHearingRangeSendsDinosaurAfterPlayerElseObserve()
    {
        GameManager game = Scenes.Hunt();
        Animal dino = Spawned();
        // For the shot from the player, z = 40 lies outside hearing range and gives Observe, while
        // z = 25 lies inside and gives Chase.
        dino.transform.position = new Vector3(0, 0, 40);
        Shoot(game);
        Assert.Equal("Observe", State(dino));
        dino.transform.position = new Vector3(0, 0, 25);
        Shoot(game);
        Assert.Equal("Chase", State(dino));
        Assert.Same(game.player, dino._interaction.m_chaseObject);
    }

    [Fact]
    public void FirstHitRoarsAndCallsTheOtherDinosaurs()
    {
        GameManager game = Scenes.Hunt();
        List<Animal> d = TwoDinosaurs();
        // 50 damage leaves the slider at 0.75, so full hp is 200: (200 - 50) / 200. On the next
        // frame the hit dinosaur shouts and the other is sent after the player.
        d[0]._status.ApplyDamage(50, Region.Body, game.player);
        Assert.Equal("Behited", State(d[0]));
        Assert.True(d[0]._status._slider.gameObject.activeSelf);
        Assert.Equal(0.75f, d[0]._status._slider.value);
        Host.Frame();
        Assert.Equal("Shout", State(d[0]));
        Assert.Equal("Chase", State(d[1]));
        Assert.Same(game.player, d[1]._interaction.m_chaseObject);
    }

    [Fact]
    public void KillScoresDoubleForHeadshotsAndCountsOnce()
    {
        // Each case starts a fresh scene: a head kill scores 20 and counts a headshot, while a
        // body kill scores 10 and counts none. 150 damage leaves 50 hp and no score. The first 50
        // then kills (200 - 150 - 50 = 0), and the second lands on a dead dinosaur that must not
        // score again.
        foreach ((Region region, int score, int heads) in new[] { (Region.Head, 20, 1), (Region.Body, 10, 0) })
        {
            GameManager game = Scenes.Hunt();
            Animal dino = Spawned();
            dino._status.ApplyDamage(150, region, game.player);
            Assert.Equal(0, game.KillEnemyNum + game._CurScore);
            dino._status.ApplyDamage(50, region, game.player);
            dino._status.ApplyDamage(50, region, game.player);
            Assert.Equal("Death", State(dino));
            Assert.False(dino._status._slider.gameObject.activeSelf);
            Assert.Equal(1, game.KillEnemyNum);
            Assert.Equal(score, game._CurScore);
            Assert.Equal(heads, game.headShotNum);
        }
    }

    [Fact]
    public void BraveCivilianFleesToNearestSafeAreaTimidOneCowers()
    {
        Scenes.Hunt();
        AIContainer ai = AIContainer.Instance;
        GameObject safe = ai.safeAreas[0];
        // Adding a far area at (-60, 0, 60) gives the brave civilian a choice. The distance check
        // shows it closes more than 1.5 units on the nearer original area in half a second.
        ai.safeAreas = new[] { safe, Scenes.Make("FarArea", null, new Vector3(-60, 0, 60)) };
        // Moving the dinosaur near the civilians makes the timid one Afraid and the brave one
        // Escape on the next frame.
        Spawned().transform.position = new Vector3(4, 0, 14);
        Host.Frame();
        Person brave = Civilian("Brave");
        Assert.Equal("Afraid", State(Civilian("Timid")));
        Assert.Equal("Escape", State(brave));
        float before = Vector3.Distance(brave.transform.position, safe.transform.position);
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(brave.transform.position, safe.transform.position) < before - 1.5f);
    }

    [Fact]
    public void PanicSpreadsToCiviliansNearAnEscapingOne()
    {
        Scenes.Hunt();
        // The Far civilian stays over 20 units from the dinosaur, as the last assertion checks.
        // Its Escape therefore comes from the brave civilian escaping nearby, not from seeing the
        // dinosaur.
        Scenes.Civilian("Far", "Idle", 80, new Vector3(22, 0, -4));
        Animal dino = Spawned();
        Person far = Civilian("Far");
        Assert.Equal("Idle", State(far));
        dino.transform.position = new Vector3(0, 0, 12);
        Host.Run(0.1f);
        Assert.Equal("Escape", State(Civilian("Brave")));
        Assert.Equal("Escape", State(far));
        Assert.True(Vector3.Distance(far.transform.position, dino.transform.position) > 20f);
    }

    [Fact]
    public void WalkingCivilianPatrolsAndPatrollingOneIdlesWalksAndChats()
    {
        Scenes.Hunt();
        PersonSpawn spawn = Scenes.Civilian("Walker", "Walk", 50, new Vector3(-30, 0, -30));
        // Patrol points at z = -30 and z = -40 move the walker toward -z, so one second later its
        // z is below -30.5.
        spawn.walktype = WalkType.Patrol;
        spawn.patrolPoint = new[] { Scenes.Make("A", null, new Vector3(-30, 0, -30)), Scenes.Make("B", null, new Vector3(-30, 0, -40)) };
        Host.Run(1f);
        Person walker = Civilian("Walker");
        Assert.Equal("Walk", State(walker));
        Assert.True(walker.transform.position.z < -30.5f);
        // The prefab copy gets a PatrolPerson added by hand and the scene's path manager assigned.
        // Before any frame its state is root; with _startState Idle it then runs Idle, Walk, Chat.
        GameObject body = (GameObject)Object.Instantiate(spawn.personPrefab, new Vector3(-40, 0, -40), Quaternion.identity);
        body.GetComponent<PathAgentComponent>().m_pathManager = Object.FindObjectOfType<PathManagerComponent>();
        PatrolPerson patrol = body.AddComponent<PatrolPerson>();
        patrol._startState = "Idle";
        Assert.Equal(new[] { "root", "Idle", "Walk", "Chat" }, Track(patrol, 10f, () => State(patrol) == "Chat"));
    }

    [Fact]
    public void ShotCivilianDiesOnceAndOpensReviveForIt()
    {
        GameManager game = Scenes.Hunt();
        PlayerPrefs.SetInt("Coin", 5000);
        Host.Run(0.1f);
        Person timid = Civilian("Timid");
        // Two 60-point hits kill the timid civilian: the first leaves it Idle with no panel. After
        // Go On is clicked, a third hit on the dead civilian must not reopen the revive panel.
        timid._status.ApplyDamage(60, Region.Body, game.player);
        Assert.Equal("Idle", State(timid));
        Assert.False(game.RevivePanel.activeSelf);
        timid._status.ApplyDamage(60, Region.Body, game.player);
        Assert.Equal("Death", State(timid));
        Assert.Same(timid, game.person);
        ShowFreeRevive revive = game.RevivePanel.GetComponent<ShowFreeRevive>();
        Assert.True(revive._populacedead.activeSelf);
        Click(revive._btn_GoOn);
        timid._status.ApplyDamage(60, Region.Body, game.player);
        Assert.False(game.RevivePanel.activeSelf);
    }

    [Fact]
    public void BarrelBlastHurtsAndPushesOnlyWhatIsInRangeThenVanishes()
    {
        Scenes.Hunt();
        Host.Frame();
        Person brave = Civilian("Brave"), timid = Civilian("Timid");
        timid.transform.position = new Vector3(8, 0, 10);
        // The barrel at (8, 0, 7) deals 40 blast damage: brave drops to 60, timid three units away
        // keeps 100, and the crate one unit along +x is pushed outward. The barrel object lasts
        // 1.9 seconds and is gone by 2.1, where Unity's bool test on a destroyed Object is false.
        ExplosiveStatus barrel = Scenes.Make<SphereCollider>("Barrel", null, new Vector3(8, 0, 7)).gameObject.AddComponent<ExplosiveStatus>();
        barrel.ExplosionDamege = 40;
        Rigidbody crate = Scenes.Make<SphereCollider>("Crate", null, new Vector3(9, 0, 7)).gameObject.AddComponent<Rigidbody>();
        barrel.ApplyDamage();
        Assert.Equal(60, brave._status.hp);
        Assert.Equal(100, timid._status.hp);
        Assert.True(crate.velocity.x > 0f);
        Host.Run(1.9f);
        Assert.True(barrel);
        Host.Run(0.2f);
        Assert.False(barrel);
    }

    [Fact]
    public void PalmTreeIsKnockedByEnemiesOnly()
    {
        GameObject palm = new GameObject("Palm");
        Rigidbody tree = palm.AddComponent<Rigidbody>();
        palm.AddComponent<PalmTreeStatus>();
        GameObject rex = new GameObject("Rex");
        rex.tag = "Enemy";
        Collider leg = Scenes.Make<SphereCollider>("Leg", rex), stone = new GameObject("Stone").AddComponent<SphereCollider>();
        // A stone with no Enemy tag leaves the tree at rest and its collider solid. The leg, made
        // under the Enemy-tagged Rex, sets the tree's velocity to (100, 100, 0) and becomes a
        // trigger on exit; OnTriggerEnter clears that again.
        ContactPoint[] down = { new ContactPoint { normal = new Vector3(1, -1, 0) } };
        palm.SendMessage("OnCollisionEnter", new Collision { collider = stone, contacts = down });
        palm.SendMessage("OnCollisionExit", new Collision { collider = stone, contacts = down });
        Assert.Equal(Vector3.zero, tree.velocity);
        Assert.False(stone.isTrigger);
        palm.SendMessage("OnCollisionEnter", new Collision { collider = leg, contacts = down });
        Assert.Equal(new Vector3(100, 100, 0), tree.velocity);
        palm.SendMessage("OnCollisionExit", new Collision { collider = leg, contacts = down });
        Assert.True(leg.isTrigger);
        palm.SendMessage("OnTriggerEnter", leg);
        Assert.False(leg.isTrigger);
    }

    [Fact]
    public void TireIsKickedUpByAnyTrigger()
    {
        Rigidbody tire = new GameObject("Tire").AddComponent<Rigidbody>();
        tire.gameObject.AddComponent<TireStatus>();
        Collider foot = new GameObject("Foot").AddComponent<SphereCollider>();
        // Even with the foot flipped by Euler(180, 0, 0), the tire's vertical speed becomes +100.
        foot.transform.rotation = Quaternion.Euler(180, 0, 0);
        tire.gameObject.SendMessage("OnTriggerEnter", foot);
        Assert.Equal(100f, tire.velocity.y, 3);
    }

    // Mended slip: the hit state was named "BeHited", so going back to it threw.
    [Fact]
    public void HitDinosaurReturnsToBehitedAfterObserving()
    {
        GameManager game = Scenes.Hunt();
        Animal dino = Spawned();
        dino._status.ApplyDamage(10, Region.Body, game.player);
        // Forcing Observe right after a 10-point hit checks that the dinosaur resumes the hit
        // chain from Observe within four seconds.
        dino._fsm.TranslateState("Observe");
        Assert.Equal(new[] { "Observe", "Behited", "Shout", "Chase" }, Track(dino, 4f, () => false));
    }

    [Fact]
    public void WaitingDinosaurOutOfReachChasesAgainAndHearsItsTargetDie()
    {
        GameManager game = Scenes.Hunt();
        Animal dino = Spawned();
        // EnemyCall first sends the dinosaur into Chase, and _timer is set to -10 before Wait is
        // forced. One frame then returns it to Chase without hurting the player, whose curHP stays
        // 100. TargetDead naming the player sends it back to Walk.
        AIContainer.Instance.BroadCastToEnemies(new StateEvent { msg = States.EventType.EnemyCall });
        dino._status._timer = -10f;
        dino._fsm.TranslateState("Wait");
        Host.Frame();
        Assert.Equal("Chase", State(dino));
        Assert.Equal(100, game.curHP);
        dino._fsm.PostEvent(new StateEvent { msg = States.EventType.TargetDead, obj = game.player });
        Assert.Equal("Walk", State(dino));
    }

    [Fact]
    public void AttackingDinosaurHearsGameWinAndGameOver()
    {
        // Each case runs a fresh scene until the dinosaur attacks, then ends the game. GameOver
        // returns it to Walk, while KillEnemy(10), which wins the level, leaves it Idle.
        foreach ((Action<GameManager> end, string state) in new (Action<GameManager>, string)[] { (g => g.GameOver(), "Walk"), (g => g.KillEnemy(10), "Idle") })
        {
            GameManager game = Scenes.Hunt();
            Animal dino = Spawned();
            Track(dino, 15f, () => State(dino) == "Attack");
            Assert.Equal("Attack", State(dino));
            end(game);
            Assert.Equal(state, State(dino));
        }
    }

    [Fact]
    public void FightingCivilianShootsTheNearestDinosaur()
    {
        Scenes.Hunt();
        List<Animal> d = TwoDinosaurs();
        Person timid = Civilian("Timid");
        d[0].transform.position = new Vector3(0, 0, 25);
        d[1].transform.position = new Vector3(0, 0, 45);
        // _enemies is private, so reflection fetches the live list and both dinosaurs are added.
        // With _hitRate 100 and _damage 10, a quarter second of Fightback costs the nearer
        // dinosaur at z = 25 ten hp (200 to 190), and the one at z = 45 keeps 200.
        List<GameObject> enemies = (List<GameObject>)typeof(Person).GetField("_enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timid);
        enemies.Add(d[0].gameObject);
        enemies.Add(d[1].gameObject);
        timid._status._hitRate = 100;
        timid._status._damage = 10;
        timid._fsm.TranslateState("Fightback");
        Host.Run(0.25f);
        Assert.Equal(190, d[0]._status.hp);
        Assert.Equal(200, d[1]._status.hp);
    }

    [Fact]
    public void BarrelBlastSendsTheHurtDinosaurAfterThePlayer()
    {
        GameManager game = Scenes.Hunt();
        Animal dino = Spawned();
        // The barrel 1.5 units away takes the dinosaur from 200 to 160 and starts the chain
        // Behited, Shout, Chase, Attack. That chain ends with the revive panel open.
        dino.transform.position = new Vector3(20, 0, 20);
        ExplosiveStatus barrel = Scenes.Make<SphereCollider>("Barrel", null, new Vector3(21.5f, 0, 20)).gameObject.AddComponent<ExplosiveStatus>();
        barrel.ExplosionDamege = 40;
        barrel.ApplyDamage();
        Assert.Equal(160, dino._status.hp);
        Assert.Equal(new[] { "Behited", "Shout", "Chase", "Attack" }, Track(dino, 15f, () => game.RevivePanel.activeSelf).Take(4));
        Assert.True(game.RevivePanel.activeSelf);
    }

    [Fact]
    public void ArmedCivilianFightsBackUnarmedOneFlees()
    {
        Scenes.Hunt();
        Animal dino = Spawned();
        Person timid = Civilian("Timid");
        // Armed with _haveGun, the timid civilian fights back while the unarmed brave one escapes.
        // A quarter second of fire takes the dinosaur from 200 to 190.
        timid._status._haveGun = true;
        timid._status._hitRate = 100;
        timid._status._damage = 10;
        dino.transform.position = new Vector3(4, 0, 14);
        Host.Frame();
        Assert.Equal("Fightback", State(timid));
        Assert.Equal("Escape", State(Civilian("Brave")));
        Host.Run(0.25f);
        Assert.Equal(190, dino._status.hp);
    }

    [Fact]
    public void ArmedCivilianAlertedOnlyByAFleeingOneFlees()
    {
        Scenes.Hunt();
        Scenes.Civilian("Far", "Idle", 80, new Vector3(22, 0, -4));
        Animal dino = Spawned();
        // Far is armed but only alerted by an escaping neighbour, and that path leads to Escape,
        // not Fightback.
        Civilian("Far")._status._haveGun = true;
        dino.transform.position = new Vector3(0, 0, 12);
        Host.Run(0.1f);
        Assert.Equal("Escape", State(Civilian("Far")));
    }

    [Fact]
    public void HealthBarSharesTheSpawnersHp()
    {
        GameManager game = Scenes.Hunt();
        // Setting the spawner's hp before the spawn sets the dinosaur's maximum, so 30 damage
        // leaves 120 / 150 = 0.8 on the bar.
        GameObject.Find("DinosaurSpawn").GetComponent<DinosaurSpawn>().hp = 150;
        Animal dino = Spawned();
        dino._status.ApplyDamage(30, Region.Body, game.player);
        Assert.Equal(0.8f, dino._status._slider.value, 3);
    }

    [Fact]
    public void NoReviveOnceTheLevelIsWonOrOver()
    {
        // After a win or a loss, hurting the player for 200 shows the over panel and never the
        // revive panel.
        foreach (Action<GameManager> end in new Action<GameManager>[] { g => g.KillEnemy(10), g => g.GameOver() })
        {
            GameManager game = Scenes.Hunt();
            end(game);
            game.HurtPlayer(200);
            Assert.False(game.RevivePanel.activeSelf);
            Assert.True(game.OverPanel.activeSelf);
        }
    }
}
