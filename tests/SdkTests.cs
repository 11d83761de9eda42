/*
 * Tests RiseSdkListener, which turns device messages into typed events and forwards app pause,
 * focus and quit, and FacebookHelper, which forwards its calls to Java. It also tests small
 * helpers for language codes, MD5, leaderboard rows and time formatting. Device delivers a
 * message, and Log returns the text a call writes, which is how SDK and Java calls are observed.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    [Fact]
    public void DeviceMessagesRaiseTheirEvents()
    {
        // Every handler appends to one string, so the final assert checks both how each payload is
        // parsed and the order of the events.
        string got = "";
        RiseSdkListener.OnPaymentSuccessEvent += (id, text) => got += "pay " + id + " " + text + ";";
        RiseSdkListener.GetRewardAdSuccessEvent += id => got += "reward " + id + ";";
        RiseSdkListener.OnCloudHasNewMailEvent += has => got += "mail " + has + ";";
        RiseSdkListener.OnCloudSalesClickEvent += id => got += "sales " + id + ";";
        RiseSdkListener.OnAlertDlgBtnClickEvent += msg => got += "alert [" + (msg ?? "null") + "];";
        RiseSdkListener.OnLoadAchievementsCompleteEvent += json => got += "json " + json + ";";
        // As the expected string shows, payment splits id and text at ':', and an unparsable
        // reward or sales id becomes 0. Mail is true for a padded 1 and false otherwise. A null
        // alert arrives as empty text and null achievements as {}.
        Device("PaymentOnSuccess", "3:ok");
        Device("GetRewardAdSuccess", "7");
        Device("GetRewardAdSuccess", "seven");
        Device("OnCloudHasNewMail", " 1 ");
        Device("OnCloudHasNewMail", "yes");
        Device("OnCloudSalesClick", "");
        Device("OnCloudSalesClick", "4");
        Device("OnAlertDlgBtnClick", null);
        Device("OnLoadAchievementsComplete", null);
        Assert.Equal("pay 3 ok;reward 7;reward 0;mail True;mail False;sales 0;sales 4;alert [];json {};", got);
    }

    [Fact]
    public void RewardWithoutSubscriberIsLoggedNotThrown()
    {
        // With no reward subscriber, the message logs a zero-length notice and completes without
        // throwing.
        string log = Log(() => Device("GetRewardAdSuccess", "1"));
        Assert.Contains("GetRewardAdSuccessEvent Length = 0", log);
        Assert.Contains("GetRewardAdSuccess complete", log);
    }

    [Fact]
    public void AppLifecycleReachesTheSdk()
    {
        GameObject listener = RiseSdkListener.Instance.gameObject;
        // Only pause=true and focus=true reach the SDK, the false forms log nothing, and quit logs
        // stop and then destroy.
        Assert.Equal("", Log(() => listener.SendMessage("OnApplicationPause", false)).Trim());
        Assert.Equal("RiseSdk.OnPause", Log(() => listener.SendMessage("OnApplicationPause", true)).Trim());
        Assert.Equal("", Log(() => listener.SendMessage("OnApplicationFocus", false)).Trim());
        Assert.Equal("RiseSdk.OnResume", Log(() => listener.SendMessage("OnApplicationFocus", true)).Trim());
        Assert.Matches(@"^RiseSdk\.OnStop\s+RiseSdk\.OnDestroy$", Log(() => listener.SendMessage("OnApplicationQuit")).Trim());
    }

    [Fact]
    public void MalformedPaymentOrMissingSubscriberThrows()
    {
        // Payment and alert messages throw without a subscriber, unlike reward. With a subscriber,
        // a payload lacking ':' and a non-numeric id throw as well.
        Assert.Throws<NullReferenceException>(() => Device("PaymentOnSuccess", "3:ok"));
        Assert.Throws<NullReferenceException>(() => Device("OnAlertDlgBtnClick", "x"));
        RiseSdkListener.OnPaymentSuccessEvent += (id, text) => { };
        Assert.Throws<IndexOutOfRangeException>(() => Device("PaymentOnSuccess", "3"));
        Assert.Throws<FormatException>(() => Device("PaymentOnSuccess", "x:ok"));
    }

    [Fact]
    public void FacebookCallsReachJavaWithTheirArguments()
    {
        // The singleton outlives tests: drop it so its constructor's call is seen here.
        typeof(FacebookHelper).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // Every Java call is logged as this prefix, then the method name, then its arguments
        // joined by ", ".
        const string fb = "Java com.ivysdk.fb.Facebook4Unity.";
        Assert.Contains(fb + "onCreate(com.unity3d.player.UnityPlayer.currentActivity)", Log(() => Assert.NotNull(FacebookHelper.Instance)));
        FacebookHelper helper = FacebookHelper.Instance;
        string log = Log(() =>
        {
            helper.share("T", "M", "http://u/", "http://u/a.png");
            // Doubles appear as written (2.5, 0.5), and an event without a value is logged with
            // its name alone.
            helper.logEvent("level", 2.5);
            helper.logEvent("start");
            helper.logPurchase(0.5, "USD");
        });
        Assert.Equal(
            fb + "share(T, M, http://u/, http://u/a.png)\n" + fb + "logEvent(level, 2.5)\n" + fb + "logEvent(start)\n"
            + fb + "logPurchase(0.5, USD)\n",
            log.Replace("\r\n", "\n"));
    }

    [Fact]
    public void LangCodeMapKnowsExactNamesOnly()
    {
        // Lookup is exact and case-sensitive: unknown names give null, while the entry named
        // "Unknown" maps to en.
        Assert.Equal("fr", LangCodeMap.GetCode("French"));
        Assert.Equal("en", LangCodeMap.GetCode("Unknown"));
        Assert.Null(LangCodeMap.GetCode("Klingon"));
        Assert.Null(LangCodeMap.GetCode("french"));
    }

    [Fact]
    public void Md5IsUppercaseHexAndLeaderboardRowJoinsItsFields()
    {
        // The hash is pinned as uppercase hex, and the row's ToString joins idx, uid, name and
        // score with ", ".
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MCryptUtil.Md5("abc"));
        CloudLeaderboardObject row = new CloudLeaderboardObject { idx = "3", uid = "u1", name = "Ann", score = 120 };
        Assert.Equal("3, u1, Ann, 120", row.ToString());
    }

    [Fact]
    public void SecondsFormatUnderAndOverAnHour()
    {
        // Under an hour the format is mm : ss, so 83 s gives 01 : 23; from an hour on, unpadded
        // hours come first, so 3725 s gives 1 : 02 : 05. Passing false gives empty text for 3725.
        Assert.Equal("01 : 23", TimeUtil.FormatSecondToString(83));
        Assert.Equal("12 : 05", TimeUtil.FormatSecondToString(725));
        Assert.Equal("1 : 02 : 05", TimeUtil.FormatSecondToString(3725));
        Assert.Equal("", TimeUtil.FormatSecondToString(3725, false));
    }

    [Fact]
    public void MillisecondsFormatWithOneTwoOrThreeDigits()
    {
        // The part after ':' is the leading 1, 2 or 3 digits of the milliseconds, zero-padded: 456
        // gives 4, 45 or 456, 056 gives 05, and 007 stays 007. The true flag allows the hour
        // field.
        Assert.Equal("01 : 23:4", TimeUtil.FormatMilliSecondsToString(83456, 1));
        Assert.Equal("01 : 23:45", TimeUtil.FormatMilliSecondsToString(83456));
        Assert.Equal("01 : 23:05", TimeUtil.FormatMilliSecondsToString(83056));
        Assert.Equal("01 : 23:456", TimeUtil.FormatMilliSecondsToString(83456, 3));
        Assert.Equal("01 : 23:045", TimeUtil.FormatMilliSecondsToString(83045, 3));
        Assert.Equal("01 : 23:007", TimeUtil.FormatMilliSecondsToString(83007, 3));
        Assert.Equal("1 : 02 : 05:45", TimeUtil.FormatMilliSecondsToString(3725456, 2, true));
    }
}
