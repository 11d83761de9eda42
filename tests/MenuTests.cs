/*
 * Covers menu-side scripts: the main menu's coins, gift and get-coin dialog, exit and scene
 * loading. It also covers smaller components such as the chapter pager, ladder, logo and projector
 * effects, a draggable weapon item and the menu sniper. SDK calls show up in console output that
 * Log captures, and device replies go to the SDK listener through Device. Button finds a child of
 * the scene's MessageBox by name so it can be clicked. Many tests build objects through Scenes and
 * call Scenes.Wake before running frames.
 */
using Assets.Scripts.SWAT;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static GameObject Button(string name)
    {
        return Object.FindObjectOfType<MessageBox>().transform.Find(name).gameObject;
    }

    [Fact]
    public void MenuShowsStoredBalanceAndKeepsAClaimedGiftOff()
    {
        StartHunt menu = Scenes.Menu();
        Assert.Equal("0", menu._coinsLbl.text);
        Assert.True(menu.gift.enabled);
        PlayerPrefs.SetInt("Coin", 350);
        // A stored Gift of 0 is what leaves the gift disabled.
        PlayerPrefs.SetInt("Gift", 0);
        // A second menu instance reads the stored prefs as the next launch would.
        Object.Instantiate(menu.gameObject);
        Assert.Equal("350", menu._coinsLbl.text);
        Assert.False(menu.gift.enabled);
    }

    [Fact]
    public void GiftPaysOnceAndDisablesTheGift()
    {
        StartHunt menu = Scenes.Menu();
        // Only the first of the two success replies pays, giving 2000 coins.
        Assert.Contains("RiseSdk.ShowRewardAd", Log(menu.OnGiftClick));
        Device("GetRewardAdSuccess", "1");
        Device("GetRewardAdSuccess", "1");
        Assert.Equal(2000, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("2000", menu._coinsLbl.text);
        Assert.False(menu.gift.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("Gift", 1));
        Assert.Equal(Global.GiftTitle, Object.FindObjectOfType<MessageBox>().title.text);
        // An ad still without reward when the menu goes calls nothing on it.
        menu.FreeCoin();
        Object.Destroy(menu.gameObject);
        Host.Frame();
        // Once the destroyed menu has had a frame, the listener reports an empty
        // GetRewardAdSuccessEvent list, so the menu left no handler behind.
        Assert.Contains("GetRewardAdSuccessEvent Length = 0", Log(() => Device("GetRewardAdSuccess", "1")));
    }

    [Fact]
    public void GetCoinDialogPaysForAnAdOrReplaysTheGunShop()
    {
        StartHunt menu = Scenes.Menu();
        // The gift's ad gave no reward: it does not pay with the coin ad.
        menu.OnGiftClick();
        // FreeCoin plus one frame arms the coin reward, and two replies still pay 200 only once.
        // The gift stays enabled, and no scene is loaded until Replay loads Global.gunShop.
        menu.GetCoin();
        Click(Button("FreeCoin"));
        Host.Frame();
        Device("GetRewardAdSuccess", "1");
        Device("GetRewardAdSuccess", "1");
        Assert.Equal(200, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("200", menu._coinsLbl.text);
        Assert.True(menu.gift.enabled);
        Assert.Null(Application.loadedLevelName);
        menu.GetCoin();
        Click(Button("Replay"));
        Assert.Equal(Global.gunShop, Application.loadedLevelName);
    }

    [Fact]
    public void EscapeExitsAndStartLoadsTheGunShop()
    {
        StartHunt menu = Scenes.Menu();
        // A frame without a key press makes no exit call. After Escape, the next frame logs one.
        Assert.DoesNotContain("RiseSdk.OnExit", Log(Host.Frame));
        Host.Press(KeyCode.Escape);
        Assert.Contains("RiseSdk.OnExit", Log(Host.Frame));
        menu.OnStartClick();
        Assert.Equal("GunShop", Application.loadedLevelName);
    }

    [Fact]
    public void FlowAdvancesEachFrameAndWrapsAfterFlowRate()
    {
        Material flow = Scenes.Menu().flow.GetComponent<Renderer>().material;
        Host.Frame();
        // _uvadd is 0 after the first frame, 0.5 after 30 more and 1 after 60, so it grows by 1/60
        // per frame. It returns to 0 on the frame after reaching 1.
        Assert.Equal(0f, flow.GetFloat("_uvadd"));
        for (int i = 0; i < 30; i++)
            Host.Frame();
        Assert.Equal(0.5f, flow.GetFloat("_uvadd"), 4);
        for (int i = 0; i < 30; i++)
            Host.Frame();
        Assert.Equal(1f, flow.GetFloat("_uvadd"), 4);
        Host.Frame();
        Assert.Equal(0f, flow.GetFloat("_uvadd"));
    }

    [Fact]
    public void OptionsOpenAtOnceAndCloseAfterTheTween()
    {
        StartHunt menu = Scenes.Menu();
        GameObject options = menu._options.gameObject;
        Assert.False(options.activeSelf);
        // Opening activates the options at once. Closing leaves them active until the tween ends,
        // which falls between 0.2 and 0.4 seconds.
        menu.OnOptionClick();
        Assert.True(options.activeSelf);
        Host.Run(0.5f);
        Assert.True(options.activeSelf);
        menu.OnOptionClick();
        Assert.True(options.activeSelf);
        Host.Run(0.2f);
        Assert.True(options.activeSelf);
        Host.Run(0.2f);
        Assert.False(options.activeSelf);
    }

    [Fact]
    public void ChapterDragPicksTheNearestChapterAndEasesThere()
    {
        Scenes.Begin("Chapters");
        ChapterController chapters = Scenes.Make<ChapterController>("Chapters");
        chapters.ChapterPanel = Scenes.Make("ChapterPanel");
        for (int i = 0; i < 3; i++)
            Scenes.Make("Chapter", chapters.ChapterPanel);
        PanelMove move = Scenes.Make<PanelMove>("Drag");
        move.chapterController = chapters;
        Scenes.Wake();
        Transform panel = chapters.ChapterPanel.transform;
        // A -1000 drag sets Move.isOnDrag and moves the panel to x = -1000 on the next frame.
        // Release picks chapter 2, whose settled position is -800; the first eased frame only gets
        // to between -990 and -950. Drags of -5000 and +9000 select the last chapter, 3, and the
        // first, 1.
        move.gameObject.SendMessage("OnDrag", new Vector2(-1000, 0));
        Assert.True(Move.isOnDrag);
        Host.Frame();
        Assert.Equal(-1000f, panel.localPosition.x);
        move.gameObject.SendMessage("OnDragEnd");
        Assert.Equal(2, Global.ChapterCurrentIndex);
        Assert.False(Move.isOnDrag);
        Host.Frame();
        Assert.InRange(panel.localPosition.x, -990f, -950f);
        Host.Run(2f);
        Assert.Equal(-800f, panel.localPosition.x, 2);
        move.gameObject.SendMessage("OnDrag", new Vector2(-5000, 0));
        move.gameObject.SendMessage("OnDragEnd");
        Assert.Equal(3, Global.ChapterCurrentIndex);
        move.gameObject.SendMessage("OnDrag", new Vector2(9000, 0));
        move.gameObject.SendMessage("OnDragEnd");
        Assert.Equal(1, Global.ChapterCurrentIndex);
    }

    [Fact]
    public void LadderDirectionIsComputedOnceFromItsPoints()
    {
        Scenes.Begin("Ladder");
        Ladder ladder = Scenes.Make<Ladder>("Ladder");
        ladder.upPoint = Scenes.Make("Up");
        ladder.downPoint = Scenes.Make("Down", null, new Vector3(1, 0, 0));
        Scenes.Wake();
        // Points at (1, 0, 0) and (1, 0, 0) give a zero Dirction, and that zero is not kept. With
        // up at (1, 4, 3) the difference (0, 4, 3) has length 5, giving (0, 0.8, 0.6), which stays
        // after the point moves again. ClimbDirction replaces it with straight up.
        ladder.upPoint.transform.position = ladder.downPoint.transform.position;
        Assert.Equal(Vector3.zero, ladder.Dirction);
        ladder.upPoint.transform.position = new Vector3(1, 4, 3);
        Assert.Equal(new Vector3(0, 0.8f, 0.6f), ladder.Dirction);
        ladder.upPoint.transform.position = new Vector3(1, 5, 0);
        Assert.Equal(new Vector3(0, 0.8f, 0.6f), ladder.Dirction);
        ladder.ClimbDirction();
        Assert.Equal(Vector3.up, ladder.Dirction);
    }

    [Fact]
    public void LogoScrollsProjectorBacksOffOnceAndAdjustShiftsSpriteUvs()
    {
        Scenes.Begin("Effects");
        LogoFlow logo = Scenes.Make<Renderer>("Logo").gameObject.AddComponent<LogoFlow>();
        Projector projector = Scenes.Make<Projector>("Projector");
        projector.transform.rotation = Quaternion.LookRotation(Vector3.right);
        SpriteRenderer sprite = Scenes.Make<SpriteRenderer>("Sprite");
        sprite.sprite = new Sprite();
        Adjust adjust = sprite.gameObject.AddComponent<Adjust>();
        adjust.sprite = sprite;
        Scenes.Wake();
        // After 2 seconds the logo offset is (0.2, -0.2), or 0.1 per second on each axis. The
        // projector, looking along +x, has backed to about x = -2 and holds there for the next
        // second.
        Host.Run(2f);
        Vector2 offset = logo.GetComponent<Renderer>().material.mainTextureOffset;
        Assert.Equal(0.2f, offset.x, 3);
        Assert.Equal(-0.2f, offset.y, 3);
        Vector3 stop = projector.transform.position;
        Assert.InRange(stop.x, -2.05f, -1.95f);
        Host.Run(1f);
        Assert.Equal(stop, projector.transform.position);
        Assert.Equal(new float[] { 0.5f, 0.6f, 0.8f, 0.7f }, System.Array.ConvertAll(adjust.uvs, uv => (float)System.Math.Round(uv.x, 4)));
    }

    [Fact]
    public void WeaponItemTakesDragTorqueAndSpinsTheLastWayWhenReleased()
    {
        Scenes.Begin("Shop");
        WeaponItem item = Scenes.Make<WeaponItem>("Item");
        Rigidbody gun = Scenes.Make<Rigidbody>("Gun", item.gameObject);
        Scenes.Wake();
        // A drag of 10 in x gives angular velocity (0, -20, 0) on the gun. A second later the gun
        // faces forward again, while a small reverse drag followed by release leaves it turned.
        item.gameObject.SendMessage("OnDragStart");
        item.gameObject.SendMessage("OnDrag", new Vector2(10, 0));
        Assert.Equal(new Vector3(0, -20, 0), gun.angularVelocity);
        Host.Run(1f);
        Assert.Equal(Vector3.forward, gun.transform.forward);
        item.gameObject.SendMessage("OnDrag", new Vector2(-0.3f, 0));
        item.gameObject.SendMessage("OnDragEnd");
        Host.Run(1f);
        Assert.Equal(-0.259f, gun.transform.forward.x, 3);
    }

    [Fact]
    public void MenuSniperShootsOnTimeBoltsAndShowsTheMuzzleFlash()
    {
        Scenes.Begin("Menu");
        MainMenuSniper sniper = Scenes.Make<Animation>("Sniper").gameObject.AddComponent<AudioSource>().gameObject.AddComponent<MainMenuSniper>();
        sniper.ShootTime = 5;
        sniper.ShootParticlePosition = Scenes.Make("Muzzle", sniper.gameObject, new Vector3(1, 2, 3)).transform;
        GameObject flash = new GameObject("Flash");
        flash.SetActive(false);
        sniper.ShootParticle = flash.transform;
        Scenes.Wake();
        Animation anim = sniper.GetComponent<Animation>();
        // With ShootTime 5, no attack clip plays at 4.9 seconds, and one of the two plays by 5.1.
        // Bolt switches to Idle, and ShowShootParticle puts an active flash under the muzzle at
        // its world position (1, 2, 3).
        Host.Run(4.9f);
        Assert.False(anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02"));
        Host.Run(0.2f);
        Assert.True(anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02"));
        sniper.Bolt();
        Assert.True(anim.IsPlaying("Idle"));
        sniper.ShowShootParticle();
        Transform shot = sniper.ShootParticlePosition.GetChild(0);
        Assert.True(shot.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(1, 2, 3), shot.position);
    }
}
