/*
 * Checks the enemy and civilian registry and the event-driven state machine. Dinosaur loads the
 * hunt scene and runs the host long enough for one dinosaur to spawn, and Clone copies it and
 * registers the copy by hand. The last three tests build an AIFSM directly from StateWithEventMap
 * states. Those states log their start and over hooks to a shared list, so the transition order
 * can be compared as strings.
 */
using System.Collections.Generic;
using States;
using UnityEngine;
using Xunit;

public class AITests : GameTest
{
    /// <summary>
    /// 2.1 seconds is just past the spawn delay; the hunt tests show none at 1.9 seconds. So
    /// enemies[0] holds the spawned dinosaur.
    /// </summary>
    static Animal Dinosaur()
    {
        Scenes.Hunt();
        Host.Run(2.1f);
        return AIContainer.Instance.enemies[0];
    }

    static Animal Clone(Animal dino, Vector3 position)
    {
        GameObject go = (GameObject)Object.Instantiate(dino.gameObject, position, Quaternion.identity);
        Animal clone = go.GetComponent<Animal>();
        // Registering the copy in enemies lets the visibility pass and BroadCastToEnemies include
        // it.
        AIContainer.Instance.enemies.Add(clone);
        return clone;
    }

    [Fact]
    public void NearestOnScreenEnemyIsTheOnlyVisibleOne()
    {
        Animal far = Dinosaur();
        // The clone at (3, 0, 15) is expected to take the visible flag from the original. Moving
        // it to z = -20 hands the flag back, so only one enemy is flagged at a time.
        Animal near = Clone(far, new Vector3(3, 0, 15));
        Host.Frame();
        Assert.True(near._status.isvisible);
        Assert.False(far._status.isvisible);
        near.transform.position = new Vector3(0, 0, -20);
        Host.Frame();
        Assert.False(near._status.isvisible);
        Assert.True(far._status.isvisible);
    }

    [Fact]
    public void BroadCastsReachEveryEnemyAndPersonFsm()
    {
        Animal dino = Dinosaur();
        Animal other = Clone(dino, new Vector3(-10, 0, 30));
        Host.Frame();
        // EnemyCall sent to the enemies puts both dinosaurs in Chase. PlayerShoot sent to the
        // persons puts each of the scene's two civilians in Escape.
        StateEvent call = new StateEvent();
        call.msg = States.EventType.EnemyCall;
        AIContainer.Instance.BroadCastToEnemies(call);
        Assert.Equal("Chase", dino._fsm._curState.name);
        Assert.Equal("Chase", other._fsm._curState.name);
        StateEvent shot = new StateEvent();
        shot.msg = States.EventType.PlayerShoot;
        AIContainer.Instance.BroadCastToPersons(shot);
        Assert.Equal(2, AIContainer.Instance.persons.Count);
        Assert.All(AIContainer.Instance.persons, p => Assert.Equal("Escape", p._fsm._curState.name));
    }

    [Fact]
    public void DestroyedPersonIsRemovedAfterEnemiesHearTargetDisappear()
    {
        Animal dino = Dinosaur();
        Person person = AIContainer.Instance.persons[0];
        StateEvent heard = null;
        bool listed = false;
        // The action records whether the person is still listed when TargetDisappear arrives,
        // which proves enemies hear it before removal. Its empty-string result keeps the current
        // state.
        dino._fsm._curState.addAction(States.EventType.TargetDisappear, e =>
        {
            heard = e;
            listed = AIContainer.Instance.persons.Contains(person);
            return string.Empty;
        });
        Object.Destroy(person.gameObject);
        Host.Frame();
        Assert.Same(person, heard.obj);
        Assert.True(listed);
        Assert.DoesNotContain(person, AIContainer.Instance.persons);
        Assert.Single(AIContainer.Instance.persons);
    }

    [Fact]
    public void BloodIsPlacedAtAndParentedToTheHitTransform()
    {
        Animal dino = Dinosaur();
        Transform bone = dino.transform.Find("Main/Root_M");
        AIContainer.Instance.blood(bone);
        Assert.Equal(1, bone.childCount);
        Transform blood = bone.GetChild(0);
        Assert.Equal("Blood(Clone)", blood.name);
        Assert.Equal(bone.position, blood.position);
        Assert.True(blood.gameObject.activeSelf);
    }

    /// <summary>
    /// Each state appends "start X" and "over X" to the shared log, so the log reads as the exact
    /// sequence of transitions.
    /// </summary>
    static StateWithEventMap State(string name, List<string> log)
    {
        StateWithEventMap state = new StateWithEventMap();
        state.name = name;
        state.onStart += () => log.Add("start " + name);
        state.onOver += () => log.Add("over " + name);
        return state;
    }

    [Fact]
    public void TranslateStateOversOldStartsNewAndRestartsCurrent()
    {
        List<string> log = new List<string>();
        AIFSM fsm = new AIFSM();
        StateWithEventMap a = State("A", log), b = State("B", log);
        fsm.AddState("A", a);
        fsm.AddState("B", b);
        // An unknown name leaves the machine in its built-in root state instead of throwing.
        fsm.Init("Missing");
        Assert.Equal("root", fsm._curState.name);
        fsm.Init("A");
        fsm.TranslateState("B");
        Assert.Same(b, fsm._curState);
        Assert.Same(a, fsm._preState);
        // A self-transition still runs over B and start B, but _preState stays A, so restarting
        // does not record the state as its own predecessor.
        fsm.TranslateState("B");
        Assert.Same(a, fsm._preState);
        Assert.Equal(new[] { "start A", "over A", "start B", "over B", "start B" }, log);
        Assert.Throws<KeyNotFoundException>(() => fsm.TranslateState("Missing"));
        Assert.Same(b, fsm._curState);
    }

    [Fact]
    public void PostEventFollowsCurrentStateActions()
    {
        List<string> log = new List<string>();
        AIFSM fsm = new AIFSM();
        StateWithEventMap a = State("A", log);
        fsm.AddState("A", a);
        fsm.AddState("B", State("B", log));
        // An empty-string result and an unmapped event such as GameWin both leave A current. A
        // returned state name translates to that state.
        a.addAction(States.EventType.EnemyCall, e => "B");
        a.addAction(States.EventType.PlayerShoot, e => string.Empty);
        fsm.Init("A");
        fsm.Post(States.EventType.PlayerShoot);
        fsm.Post(States.EventType.GameWin);
        Assert.Same(a, fsm._curState);
        fsm.Post(States.EventType.EnemyCall);
        Assert.Equal("B", fsm._curState.name);
        a.RemoveAllEvents();
        fsm.TranslateState("A");
        fsm.Post(States.EventType.EnemyCall);
        Assert.Same(a, fsm._curState);
        Assert.Equal(new[] { "start A", "over A", "start B", "over B", "start A" }, log);
    }

    [Fact]
    public void AddStateKeepsFirstStateUnderAName()
    {
        AIFSM fsm = new AIFSM();
        StateWithEventMap first = new StateWithEventMap();
        fsm.AddState("A", first);
        // Re-adding the same instance under a name logs nothing. A different instance logs a "not
        // same" message, and the first one is kept.
        Assert.Equal(string.Empty, Log(() => fsm.AddState("A", first)));
        Assert.Contains("not same", Log(() => fsm.AddState("A", new StateWithEventMap())));
        Assert.Same(first, fsm._states["A"]);
    }
}
