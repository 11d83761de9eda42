using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a new world, with the game's shared settings at their defaults and no
// listener left on the SDK's events by an earlier test.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Global.CurrentMode = GameManager.GameMode.Level;
        Global.CurLevel = new Level { index = 1, content = "Hunt down the dinosaur.", targetEnemy = 1, FirstPassageReward = 100, PassageReward = 20 };
        Global.HeadshotScore = 50;
        Global.CurWeapon = new Weapon();
        Global.ChapterCurrentIndex = 1;
        Global.isContinue = Global.gunshooted = Global.isShake = false;
        foreach (FieldInfo f in typeof(RiseSdkListener).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        }
    }

    // NGUI's camera sends OnClick to the button under the finger.
    protected static void Click(GameObject button)
    {
        button.SendMessage("OnClick");
    }

    // The device's message to the SDK listener.
    protected static void Device(string method, object data)
    {
        RiseSdkListener.Instance.gameObject.SendMessage(method, data);
    }

    // What the action writes to the log.
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
