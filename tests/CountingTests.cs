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
    }
}
