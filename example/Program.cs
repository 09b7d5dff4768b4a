using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. It does the engine's part: BuildScene makes the scene that the scripts expect, with the
/// values the editor would give them, and Main runs the frame loop, then prints what the screen shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds to run, from the command line; 10 when none is given.
    /// </summary>
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        Engine.Reset();
        BuildScene();
        while (!Engine.Quit && Time.realtimeSinceStartup < seconds)
        {
            Engine.Frame();
            Thread.Sleep(33);
        }

        Display display = GameObject.Find("Scripts").GetComponent<Display>();
        Console.WriteLine("Count: " + display.CompteurText.text);
        foreach (Image image in UnityEngine.Object.FindObjectsOfType(typeof(Image)))
            if (image.gameObject.name == "Marqueur") Console.WriteLine("Marker at " + image.transform.localPosition);
        Console.WriteLine("NoAds: " + Shown(display.NoAds));
        Console.WriteLine("RestorePurchases: " + Shown(display.RestorePurchases));
        Console.WriteLine("Pro-version prompt: " + Shown(display.BackgroundTextProVersion));
        Console.WriteLine("Buttons' rotation: " + display.NoAds.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture) + " degrees");
    }

    /// <summary>
    /// Shown when its image is on and it stands inside the screen.
    /// </summary>
    private static string Shown(GameObject button)
    {
        Vector3 position = button.transform.position;
        bool inside = Math.Abs(position.x) <= Screen.width / 2 && Math.Abs(position.y) <= Screen.height / 2;
        return button.GetComponent<Image>().enabled && inside ? "shown" : "hidden";
    }

    /// <summary>
    /// The scene: positions are from the screen's centre, y up. The objects' Awake runs on the first
    /// frame, after this has set their fields.
    /// </summary>
    public static void BuildScene()
    {
        RectTransform canvas = new GameObject("Canvas").AddComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);

        GameObject background = new GameObject("Background");
        RawImage backgroundImage = background.AddComponent<RawImage>();
        backgroundImage.enabled = false;

        GameObject sliderTolerance = new GameObject("SliderTolerance");
        sliderTolerance.transform.localPosition = new Vector3(0, -Screen.height / 2 + 100, 0);
        Slider slider = sliderTolerance.AddComponent<Slider>();
        slider.value = 20;

        GameObject fondCompteur = new GameObject("FondCompteur");
        fondCompteur.AddComponent<Image>();
        fondCompteur.transform.localPosition = new Vector3(0, Screen.height / 2 - 150, 0);
        GameObject compteurText = new GameObject("CompteurText");
        compteurText.transform.SetParent(fondCompteur.transform);

        GameObject noAds = MakeButton("NoAds", new Vector3(-Screen.width / 2 + 120, Screen.height / 2 - 150, 0));
        GameObject restorePurchases = MakeButton("RestorePurchases", new Vector3(Screen.width / 2 - 120, Screen.height / 2 - 150, 0));
        GameObject backgroundTextProVersion = new GameObject("BackgroundTextProVersion");
        backgroundTextProVersion.AddComponent<Image>();
        GameObject textProVersion = new GameObject("TextProVersion");
        textProVersion.AddComponent<Text>().text = "Pro version: count more than 10";
        textProVersion.AddComponent<Button>();

        AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.TEST = true;
        // The first interstitial loads about 4 s after the start, as requests wait for 3 s.
        ads.MinTimeBetweenInterstitials = 6;
        ads.MinTimeBetweenVideoReward = 30;
        ads.RequestBannerOnStart = true;
        ads.RequestIntersitialOnStart = true;
        ads.RequestVideoRewardOnStart = true;

        GameObject scripts = new GameObject("Scripts");
        scripts.AddComponent<PhoneCamera>();

        Counter counter = scripts.AddComponent<Counter>();
        counter.Background = backgroundImage;
        counter.Canvas = canvas;
        counter.SliderTolerance = slider;
        counter.HeightResolution = 240;
        counter.TempsCalculsMax = 0.02f;
        counter.ToleranceCouleurPixel = 10;
        counter.ToleranceTailleObjets = 30;
        counter.PositionsObjets = new List<Vector2>();

        Display display = scripts.AddComponent<Display>();
        display.MarqueurSprite = new Sprite();
        display.Background = background;
        display.FondCompteur = fondCompteur;
        display.NoAds = noAds;
        display.RestorePurchases = restorePurchases;
        display.BackgroundTextProVersion = backgroundTextProVersion;
        display.TextProVersion = textProVersion;
        display.CompteurText = compteurText.AddComponent<Text>();
        display.MarqueurSize = 60;
        display.SmoothFactorAngle = 0.2f;
        display.SliderDecalage = 150;
    }

    private static GameObject MakeButton(string name, Vector3 position)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.transform.localPosition = position;
        return button;
    }
}
