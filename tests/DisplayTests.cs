/*
 * Checks what the app shows around the count: the free-version cap with its pro-version prompt,
 * the buttons' tilt, the quit and settings-deletion keys, and where RestorePurchases stands on
 * each platform. Each test launches through App.Start, feeds device settings through environment
 * variables, runs frames and reads components by object name.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisplayTests
{
    /// <summary>
    /// The prompt is three components; the helper fails unless all three agree and returns their
    /// shared state.
    /// </summary>
    static bool ProVersionPromptShown()
    {
        bool shown = App.Get<Image>("BackgroundTextProVersion").enabled;
        Assert.Equal(shown, App.Get<Text>("TextProVersion").enabled);
        Assert.Equal(shown, App.Get<Button>("TextProVersion").enabled);
        return shown;
    }

    [Fact]
    public void FreeVersionCapsTheCountAtTenUntilAdsAreDisabled()
    {
        // x / 180 picks one of three columns and y / 240 one of four rows, so twelve discs of
        // radius 40 sit at (90 + 180k, 120 + 240m), e.g. (270, 360).
        App.Start(540, 960, (x, y) => App.InDisc(x, y, 90 + 180 * (x / 180), 120 + 240 * (y / 240), 40) ? App.Red : App.White);
        App.Run(1);
        Assert.Equal(12, App.Get<Counter>("Scripts").Nb_Objets1);
        Assert.Equal("10", App.Get<Text>("CompteurText").text);
        Assert.True(ProVersionPromptShown());

        App.Get<AdsManager>("AdsManager").DisableAds();
        // One more frame lets the text and prompt pick up the disabled ads.
        App.Run(0.1f);
        Assert.Equal("12", App.Get<Text>("CompteurText").text);
        Assert.False(ProVersionPromptShown());
    }

    /// <summary>
    /// Held upright the buttons stand at 0 degrees. Tilted slightly the other way across the
    /// 180-degree wrap, they turn by a fifth (SmoothFactorAngle) of the small angle, not of the long
    /// way round.
    /// </summary>
    [Fact]
    public void ButtonsFollowTheTiltTheShortWayRound()
    {
        App.Start(0, 0, null);
        App.Run(0.1f);
        Assert.Equal(144f, App.Get<Image>("NoAds").transform.eulerAngles.z, 0.01f);
        // Ten seconds of frames let the smoothed angle settle upright before the tilt.
        App.Run(10);

        Environment.SetEnvironmentVariable("PHONE_ACCELERATION", "-0.1,-1,0");
        App.Run(0.1f);
        // atan2(0.1, 1) is about 5.71 degrees, so a fifth of it, negated, is about -1.14;
        // DeltaAngle turns an eulerAngles.z near 358.86 back into that value.
        float expected = -(float)(Math.Atan2(0.1, 1) * 180 / Math.PI) * 0.2f;
        foreach (string button in new[] { "FondCompteur", "NoAds", "RestorePurchases" })
            Assert.Equal(expected, Mathf.DeltaAngle(0, App.Get<Image>(button).transform.eulerAngles.z), 0.01f);
    }

    [Fact]
    public void EscapeQuitsAndSUPDeleteTheStoredSettings()
    {
        App.Start(0, 0, null, () => Environment.SetEnvironmentVariable("PHONE_KEYS", "escape"));
        Stopwatch run = Stopwatch.StartNew();
        Program.Main(new[] { "30" });
        // Main must return within five seconds while escape is held.
        Assert.True(run.Elapsed.TotalSeconds < 5);

        App.Start(0, 0, null);
        App.Run(0.1f);
        App.Get<AdsManager>("AdsManager").DisableAds();
        App.Run(0.1f);
        Assert.False(App.Get<Image>("NoAds").enabled);
        // With ads disabled NoAds is hidden; once s, u, p clear the stored settings, AdsState
        // reads empty and the next frame shows NoAds again, with no quit.
        Environment.SetEnvironmentVariable("PHONE_KEYS", "s,u,p");
        Assert.Contains("PlayerPrefs suprimées", App.Output(() => App.Run(0.1f)));
        Assert.Equal("", PlayerPrefs.GetString("AdsState"));
        App.Run(0.1f);
        Assert.True(App.Get<Image>("NoAds").enabled);
        Assert.False(Engine.Quit);
    }

    /// <summary>
    /// RestorePurchases is moved out of sight except on iPhone, and the screen never sleeps.
    /// </summary>
    [Theory]
    [InlineData("Android", 1000)]
    [InlineData("IPhonePlayer", 0)]
    public void RestorePurchasesIsOnlyInSightOnIPhone(string platform, float moved)
    {
        App.Start(0, 0, null, () => Environment.SetEnvironmentVariable("PHONE_PLATFORM", platform));
        App.Run(0.1f);

        // On Android RestorePurchases stands 1000 above NoAds; on iPhone level with it.
        Assert.Equal(App.Get<Image>("NoAds").transform.position.y + moved, App.Get<Image>("RestorePurchases").transform.position.y);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }
}
