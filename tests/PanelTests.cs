/*
 * Tests the HUD, the briefing tip, the revive panel and the game-over panel of the hunting scene
 * built by Scenes.Hunt. Each test sets up Global mode, level state, PlayerPrefs coins or
 * GameManager fields. It then calls game entry points or clicks buttons and checks labels, active
 * flags, time scale and the coin balance. Revive opens when HurtPlayer takes the last HP or when
 * ShowFree is called, and closes through the go-on, free-view or cancel buttons. Wins and losses
 * come from KillEnemy and GameOver.
 */
using States;
using UnityEngine;
using Xunit;
using Mode = GameManager.GameMode;

public class PanelTests : GameTest
{
    static ShowFreeRevive Revive(GameManager game)
    {
        return game.RevivePanel.GetComponent<ShowFreeRevive>();
    }

    static OverPanelInit Over(GameManager game)
    {
        return game.OverPanel.GetComponent<OverPanelInit>();
    }

    [Fact]
    public void BriefingAndHudShowTheLevel()
    {
        GameManager game = Scenes.Hunt();
        // Coins are set before the first frame, and the gold label shows 300 after it.
        PlayerPrefs.SetInt("Coin", 300);
        TipInit tip = Object.FindObjectOfType<TipInit>();
        Assert.Equal("Level 1", tip._levelNameLbl.text);
        Assert.Equal("Hunt down the dinosaur.", tip._levelContentLbl.text);
        Assert.Equal("X 1", tip.EnemyIcon.Find("Num").GetComponent<UILabel>().text);
        Host.Frame();
        Assert.Equal("0/1", game.GamePlane.EnemyNumLabel.text);
        Assert.Equal("300", game.GamePlane.GoldNumLabel.text);
        Assert.False(game.GamePlane.HurtEffect.activeSelf);
    }

    [Fact]
    public void HudRowsAndBriefingFollowTheModeAndMission()
    {
        GameManager game = Scenes.Hunt();
        // A mission without KillEnemy hides the enemy row; the car row moves to the top slot, with
        // the score row 70 units below it.
        game.LevelDatas.Missions[0] = new Mission { ShootCar = 2, GetScore = 50 };
        Host.Frame();
        UIInit hud = game.GamePlane;
        Assert.False(hud.EnemyTransform.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, hud.CarTransform.localPosition);
        Assert.Equal(new Vector3(0, -70, 0), hud.ScoreTransform.localPosition);
        Assert.Equal("0/2", hud.CarNumLabel.text);
        Assert.Equal("0/50", hud.ScoreNumLabel.text);
        // In Challenge and Survival the score row is second and the car row third, 70 apart, and
        // the enemy label shows a plain count. Only Challenge shows the timer, and each mode has
        // its own briefing text.
        foreach (Mode mode in new[] { Mode.Challenge, Mode.Survival })
        {
            Global.CurrentMode = mode;
            hud = Scenes.Hunt().GamePlane;
            Host.Frame();
            Assert.Equal(new Vector3(0, -70, 0), hud.ScoreTransform.localPosition);
            Assert.Equal(new Vector3(0, -140, 0), hud.CarTransform.localPosition);
            Assert.Equal("0", hud.EnemyNumLabel.text);
            Assert.Equal(mode == Mode.Challenge, hud.txt_Time.transform.parent.gameObject.activeSelf);
            UILabel describe = Object.FindObjectOfType<TipInit>()._levelDescribe;
            Assert.True(describe.gameObject.activeSelf);
            Assert.Equal(mode == Mode.Challenge ? "As far as possible to kill more dinosaurs!" : "As far as possible to live!", describe.text);
        }
    }

    [Fact]
    public void ZoomSliderSetsZoomAndLabel()
    {
        GameManager game = Scenes.Hunt();
        // The label is not the raw zoom value: slider 0.5 gives a zoom of 4.5 but the label reads
        // 4x.
        game.GamePlane.zoomSlider.value = 0.5f;
        Assert.Equal(4.5f, game.GamePlane.SetValue());
        Assert.Equal(4.5f, game.curZoom);
        Assert.Equal("4x", game.GamePlane.zoomLbl.text);
    }

    [Fact]
    public void HurtEffectAndEnemyBannerShowForTwoSeconds()
    {
        GameManager game = Scenes.Hunt();
        UIInit hud = game.GamePlane;
        Host.Frame();
        // 30 damage from 100 leaves 70 HP and no revive; the hurt flash and the enemy banner are
        // still on at 1.9 s and both are off by 2.1 s.
        game.HurtPlayer(30);
        hud.EnemyCome();
        Assert.Equal(70, game.curHP);
        Host.Run(1.9f);
        Assert.True(hud.HurtEffect.activeSelf && hud._enemycome.activeSelf);
        Host.Run(0.2f);
        Assert.False(hud.HurtEffect.activeSelf || hud._enemycome.activeSelf);
        Assert.False(game.RevivePanel.activeSelf);
    }

    [Fact]
    public void TouchPadIsOffWhileZoomSliderIsPressed()
    {
        UIInit hud = Scenes.Hunt().GamePlane;
        Host.Frame();
        // The touch pad is off while the zoom slider is held and is turned back on when it is
        // released.
        hud.zoomSlider.gameObject.SendMessage("OnPress", true);
        Assert.False(hud.touchPad.activated);
        hud.zoomSlider.gameObject.SendMessage("OnPress", false);
        Assert.True(hud.touchPad.activated);
    }

    [Fact]
    public void ReviveCostGrowsPerModeAndOneReasonIsShown()
    {
        // The first revive costs 600 in Level mode and 1500 in the other two modes, and the next
        // costs 500 more. With 10000 coins, two paid revives leave 10000 - 2*first - 500, which is
        // 8300 in Level mode.
        foreach ((Mode mode, int first) in new[] { (Mode.Level, 600), (Mode.Challenge, 1500), (Mode.Survival, 1500) })
        {
            Global.CurrentMode = mode;
            GameManager game = Scenes.Hunt();
            Host.Frame();
            PlayerPrefs.SetInt("Coin", 10000);
            ShowFreeRevive revive = Revive(game);
            // In order: the player died, a person was killed, time ran out; each opening of the
            // panel shows exactly one of them.
            System.Func<bool[]> reasons = () => new[] { revive._dead.activeSelf, revive._populacedead.activeSelf, revive._timeout.activeSelf };
            game.HurtPlayer(100);
            Assert.Equal(first.ToString(), revive._costLbl.text);
            Assert.Equal(new[] { true, false, false }, reasons());
            Click(revive._btn_GoOn);
            // With a person assigned, ShowFree shows the killed-person reason.
            game.person = AIContainer.Instance.persons[0];
            game.ShowFree();
            Assert.Equal((first + 500).ToString(), revive._costLbl.text);
            Assert.Equal(new[] { false, true, false }, reasons());
            Click(revive._btn_GoOn);
            game.ShowFree();
            Assert.Equal(new[] { false, false, true }, reasons());
            Assert.Equal(10000 - 2 * first - 500, PlayerPrefs.GetInt("Coin"));
        }
    }

    [Fact]
    public void PayingRevivesAndTooFewCoinsChangesNothing()
    {
        GameManager game = Scenes.Hunt();
        Host.Frame();
        // 599 is one coin short of 600: the message box reports it, and coins, pause, time scale
        // and HP all stay as they were.
        PlayerPrefs.SetInt("Coin", 599);
        game.HurtPlayer(100);
        Click(Revive(game)._btn_GoOn);
        Assert.Equal("You Have No Enough Coins", Object.FindObjectOfType<MessageBox>().tip.text);
        Assert.Equal(599, PlayerPrefs.GetInt("Coin"));
        Assert.True(game.RevivePanel.activeSelf && game.IsGamePause);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, game.curHP);
        // With 1000 coins, 600 is taken and 400 is left, and the game resumes at full HP.
        PlayerPrefs.SetInt("Coin", 1000);
        Click(Revive(game)._btn_GoOn);
        Assert.Equal(400, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("400", game.GamePlane.GoldNumLabel.text);
        Assert.False(game.RevivePanel.activeSelf || game.IsGamePause);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(100, game.curHP);
    }

    [Fact]
    public void RewardAdRevivesOnceAndHidesTheAdButtonAfter()
    {
        GameManager game = Scenes.Hunt();
        Host.Frame();
        game.HurtPlayer(100);
        ShowFreeRevive revive = Revive(game);
        // Clicking free-view alone does not revive; the revive comes with the GetRewardAdSuccess
        // device message.
        Click(revive._btn_FreeView);
        Assert.True(game.RevivePanel.activeSelf);
        Device("GetRewardAdSuccess", "1");
        Assert.False(game.RevivePanel.activeSelf);
        Assert.Equal(100, game.curHP);
        Assert.Equal(1f, Time.timeScale);
        // On the second opening the reward message no longer revives and the ad button stays
        // hidden, so the ad revive works once.
        game.ShowFree();
        Device("GetRewardAdSuccess", "1");
        Assert.True(game.RevivePanel.activeSelf);
        Assert.False(revive._btn_FreeView.activeSelf);
    }

    [Fact]
    public void CancelEndsTheGameEvenAfterAnAdWithoutReward()
    {
        GameManager game = Scenes.Hunt();
        Host.Frame();
        game.ShowFree();
        ShowFreeRevive revive = Revive(game);
        // Cancelling after an ad that gave no reward ends the game on the fail panel and puts the
        // time scale back to 1.
        Click(revive._btn_FreeView);
        Click(revive._btn_Cancle);
        Assert.False(game.RevivePanel.activeSelf || Over(game)._successful.activeSelf);
        Assert.True(game.OverPanel.activeSelf && game.gameOver && Over(game)._fail.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void KillingTheDinosaurWinsAndCreditsCoins()
    {
        GameManager game = Scenes.Hunt();
        PlayerPrefs.SetInt("Coin", 1000);
        Animal dino = HuntTests.Spawned();
        // A 200 head shot kills the dinosaur: a 100 mission bonus plus a 50 headshot bonus make
        // 150, added to 1000 for 1150.
        dino._status.ApplyDamage(200, AS_BulletHiter.BodyRegion.Head, game.player);
        OverPanelInit over = Over(game);
        Assert.True(game.OverPanel.activeSelf && game.nextLevel);
        Assert.True(over._successful.activeSelf && over.Next.activeSelf);
        Assert.False(over._fail.activeSelf || over.Home.activeSelf);
        Assert.Equal(new[] { "100", "50", "150", "1150" }, new[] { over._missionBonus.text, over._headshotBonus.text, over._totalCoin.text, over._coins.text });
        Assert.Equal(1150, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void LevelIsWonOnlyWhenEveryMissionTargetIsMet()
    {
        GameManager game = Scenes.Hunt();
        // Kills, cars and score must all be reached. The third kill does not win while the score
        // is 0 of 30, and once _CurScore is 30 the next kill wins.
        game.LevelDatas.Missions[0] = new Mission { KillEnemy = 2, ShootCar = 1, GetScore = 30 };
        game.KillEnemy(10);
        game.KillEnemy(10);
        game.DestroyCarsNum = 1;
        game.KillEnemy(10);
        Assert.False(game.OverPanel.activeSelf || game.nextLevel);
        game._CurScore = 30;
        game.KillEnemy(10);
        Assert.True(game.OverPanel.activeSelf && game.nextLevel);
    }

    [Fact]
    public void MissionCoinsFollowTheLevelState()
    {
        // The mission bonus depends on level state: 100 unlocked, 20 completed, 160 challenge. The
        // coins end at that bonus plus 100, for the two headshots.
        foreach ((Level.State state, int mission) in new[] { (Level.State.UnLock, 100), (Level.State.Complete, 20), (Level.State.Challenge, 160) })
        {
            GameManager game = Scenes.Hunt();
            Global.CurLevel.state = state;
            game.KillEnemyNum = 2;
            game.headShotNum = 2;
            game.KillEnemy(10);
            Assert.Equal(mission.ToString(), Over(game)._missionBonus.text);
            Assert.Equal(mission + 100, PlayerPrefs.GetInt("Coin"));
        }
    }

    [Fact]
    public void GameOverShowsFailWithoutCoinsAndHomeFromLevelTwenty()
    {
        // From level index 20 the fail panel offers Home, and a loss credits nothing even with a
        // headshot, so 700 stays 700.
        Global.CurLevel.index = 20;
        GameManager game = Scenes.Hunt();
        PlayerPrefs.SetInt("Coin", 700);
        game.headShotNum = 1;
        game.GameOver();
        OverPanelInit over = Over(game);
        Assert.True(over._fail.activeSelf && over.Home.activeSelf);
        Assert.False(over._successful.activeSelf || over.Next.activeSelf);
        Assert.Equal(700, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("700", over._coins.text);
    }

    [Fact]
    public void ChallengeModeKeepsPlayingAfterKillsAndEndsInSuccess()
    {
        // In Challenge mode kills do not end the level; GameOver then shows the successful panel
        // without _success and leaves 140 coins.
        Global.CurrentMode = Mode.Challenge;
        Global.CurLevel.state = Level.State.Challenge;
        GameManager game = Scenes.Hunt();
        game.KillEnemy(10);
        game.KillEnemy(10);
        Assert.False(game.OverPanel.activeSelf);
        game.GameOver();
        OverPanelInit over = Over(game);
        Assert.True(over._successful.activeSelf);
        Assert.False(over._fail.activeSelf || over._success.activeSelf);
        Assert.Equal(140, PlayerPrefs.GetInt("Coin"));
    }
}
