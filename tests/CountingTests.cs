using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountingTests
{
    static readonly int[,] Discs = { { 135, 240 }, { 405, 240 }, { 270, 480 }, { 135, 720 }, { 405, 720 } };

    static int FiveDiscs(int x, int y)
    {
        for (int i = 0; i < 5; i++)
            if (App.InDisc(x, y, Discs[i, 0], Discs[i, 1], 60)) return App.Red;
        return App.White;
    }

    [Fact]
    public void AlikeObjectsAreCountedAndMarkedAtTheirCentres()
    {
        App.Start(540, 960, FiveDiscs);
        App.Run(1);

        Counter counter = App.Get<Counter>("Scripts");
        Assert.Equal(5, counter.Nb_Objets1);
        Assert.Equal("5", App.Get<Text>("CompteurText").text);
        List<Vector3> markers = App.Markers();
        Assert.Equal(5, markers.Count);
        for (int i = 0; i < 5; i++)
        {
            Assert.Contains(counter.PositionsObjets, p => Math.Abs(p.x - Discs[i, 0]) <= 4 && Math.Abs(p.y - Discs[i, 1]) <= 4);
            // The 540 x 960 feed fills the 1080 x 1920 background, centred.
            Vector2 centre = counter.PositionsObjets[i];
            Assert.Equal(centre.x * 2 - 540, markers[i].x, 0.01f);
            Assert.Equal(centre.y * 2 - 960, markers[i].y, 0.01f);
        }
        Assert.False(App.Get<Image>("BackgroundTextProVersion").enabled);

        // The discs leave the view: the count goes with them.
        App.Paint(540, 960, (x, y) => App.White);
        App.Run(1);
        Assert.Equal(0, counter.Nb_Objets1);
        Assert.Equal("0", App.Get<Text>("CompteurText").text);
        Assert.Empty(App.Markers());
    }

    [Fact]
    public void ObjectsOfAnotherColourOrSizeAreLeftOut()
    {
        App.Start(540, 960, (x, y) =>
        {
            if (App.InDisc(x, y, 270, 780, 110)) return App.Red;
            for (int i = 0; i < 4; i++)
                if (App.InDisc(x, y, 90 + 120 * i, 480, 45)) return App.Red;
            for (int i = 0; i < 2; i++)
                if (App.InDisc(x, y, 150 + 240 * i, 200, 45)) return App.Blue;
            return App.White;
        });
        App.Run(1);

        Counter counter = App.Get<Counter>("Scripts");
        Assert.Equal(4, counter.Nb_Objets1);
        Assert.All(counter.PositionsObjets, p => Assert.InRange(p.y, 476, 484));
    }

    /// <summary>
    /// Forty comb teeth are labelled apart and merged away, so the squares after them have ids far
    /// above the number of blobs: each square's pixels must still be counted under its own id.
    /// </summary>
    [Fact]
    public void BlobsAfterManyMergedLabelsKeepTheirSize()
    {
        App.Start(270, 480, (x, y) =>
        {
            if (x >= 10 && x <= 15 && y >= 10 && y <= 88 && y % 2 == 0) return App.Blue;
            if (x >= 16 && x <= 17 && y >= 10 && y <= 88) return App.Blue;
            foreach (int left in new[] { 120, 165, 210 })
                if (x >= left && x < left + 10 && y >= 30 && y <= 39) return App.Red;
            return App.White;
        });
        Counter counter = App.Get<Counter>("Scripts");
        counter.HeightResolution = 480;
        App.Run(1);

        Assert.Equal(3, counter.Nb_Objets1);
    }

    [Fact]
    public void OneObjectShowsZeroAndNoMarker()
    {
        App.Start(540, 960, (x, y) => App.InDisc(x, y, 270, 480, 60) ? App.Red : App.White);
        App.Run(1);

        Assert.Equal(1, App.Get<Counter>("Scripts").Nb_Objets1);
        Assert.Equal("0", App.Get<Text>("CompteurText").text);
        Assert.Empty(App.Markers());
    }

    [Fact]
    public void NoBackCameraCountsNothing()
    {
        App.Start(0, 0, null);
        App.Run(1);

        Counter counter = App.Get<Counter>("Scripts");
        Assert.False(PhoneCamera.Instance.CamAvailable);
        Assert.Equal(0, counter.Nb_Objets1);
        Assert.Empty(counter.PositionsObjets);
        Assert.Equal("0", App.Get<Text>("CompteurText").text);
    }

    /// <summary>
    /// The comment's example: a 1280 x 720 feed on a 2000 x 1000 screen is 1125 high on the canvas,
    /// so 40 rows are cropped at the top and at the bottom. Columns of rows 20 to 119 are then seen
    /// from row 40 on, the first scanned row included.
    /// </summary>
    [Fact]
    public void FeedFillsTheCanvasAndTheOverflowingAxisIsCropped()
    {
        App.Start(1280, 720, (x, y) => y >= 20 && y < 120 && x % 300 >= 100 && x % 300 < 140 ? App.Blue : App.White,
            () => { Screen.width = 2000; Screen.height = 1000; });
        Counter counter = App.Get<Counter>("Scripts");
        counter.HeightResolution = 720;
        // A pass over the 1280 x 640 pixels spans about 20 frames of TempsCalculsMax.
        App.Run(6);

        Assert.Equal(new Vector2(2000, 1125), App.Get<RawImage>("Background").rectTransform.sizeDelta);
        Assert.Equal(4, counter.Nb_Objets1);
        Assert.All(counter.PositionsObjets, p => Assert.Equal(79.5f, p.y, 0.01f));
    }

    /// <summary>
    /// A feed turned by 90 degrees is turned back, and its axes swap: 1200 x 720 stands 1920 high.
    /// </summary>
    [Fact]
    public void QuarterTurnedFeedTakesTheSwappedAxes()
    {
        App.Start(1200, 720, (x, y) => App.White);
        Engine.Awaken();
        PhoneCamera.Instance.BackCam.videoRotationAngle = 90;
        App.Run(0.1f);

        RectTransform background = App.Get<RawImage>("Background").rectTransform;
        Assert.Equal(270f, background.localEulerAngles.z);
        Assert.Equal(1920f, background.sizeDelta.x);
        Assert.Equal(1152f, background.sizeDelta.y, 0.01f);
    }

    /// <summary>
    /// On iPhone the feed is flipped even when the camera reports no mirroring. The markers, children
    /// of the flipped background, keep the feed's own axes and are flipped with it.
    /// </summary>
    [Fact]
    public void IPhoneFeedIsMirrored()
    {
        App.Start(540, 960, FiveDiscs, () => Environment.SetEnvironmentVariable("PHONE_PLATFORM", "IPhonePlayer"));
        App.Run(1);

        Counter counter = App.Get<Counter>("Scripts");
        Assert.True(counter.GetIsMirrored());
        Assert.Equal(-1f, App.Get<RawImage>("Background").rectTransform.localScale.y);
        List<Vector3> markers = App.Markers();
        Assert.Equal(5, markers.Count);
        for (int i = 0; i < 5; i++) Assert.Equal(counter.PositionsObjets[i].y * 2 - 960, markers[i].y, 0.01f);
    }
}
