using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app the way the start does, on a camera frame that the test paints.
/// </summary>
static class App
{
    public const int White = 0xFFFFFF, Red = 0xDC1E1E, Blue = 0x1E1EDC;

    static int frames;

    /// <summary>
    /// A new launch: the devices' settings cleared, then set by setUp, then the camera's frame
    /// painted by paint (no camera when paint is null), then the start's scene.
    /// </summary>
    public static void Start(int width, int height, Func<int, int, int> paint, Action setUp = null)
    {
        Engine.Reset();
        foreach (string setting in new[] { "PHONE_CAMERA_IMAGE", "PHONE_ACCELERATION", "PHONE_KEYS", "PHONE_PLATFORM" })
            Environment.SetEnvironmentVariable(setting, null);
        if (setUp != null) setUp();
        if (paint != null) Paint(width, height, paint);
        Program.BuildScene();
    }

    /// <summary>
    /// Puts a new frame, painted by paint(x, y) as 0xRRGGBB with y from the bottom, before the back
    /// camera.
    /// </summary>
    public static void Paint(int width, int height, Func<int, int, int> paint)
    {
        // An uncompressed TGA, rows from the bottom, pixels in blue, green, red order.
        byte[] tga = new byte[18 + width * height * 3];
        tga[2] = 2;
        tga[12] = (byte)width;
        tga[13] = (byte)(width >> 8);
        tga[14] = (byte)height;
        tga[15] = (byte)(height >> 8);
        tga[16] = 24;
        int i = 18;
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                int c = paint(x, y);
                tga[i++] = (byte)c;
                tga[i++] = (byte)(c >> 8);
                tga[i++] = (byte)(c >> 16);
            }
        // Each frame takes the other of two files, so the setting changes and the camera shows it.
        string path = Path.Combine(Path.GetTempPath(), "phone-camera-test-" + frames++ % 2 + ".tga");
        File.WriteAllBytes(path, tga);
        Environment.SetEnvironmentVariable("PHONE_CAMERA_IMAGE", path);
    }

    /// <summary>
    /// Runs frames 0.1 s apart until the given seconds have passed.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.01f; t += 0.1f)
        {
            Engine.Advance(0.1f);
            Engine.Frame();
        }
    }

    /// <summary>
    /// What the app printed while run ran.
    /// </summary>
    public static string Output(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static List<Vector3> Markers()
    {
        List<Vector3> markers = new List<Vector3>();
        foreach (Image image in UnityEngine.Object.FindObjectsOfType(typeof(Image)))
            if (image.gameObject.name == "Marqueur") markers.Add(image.transform.localPosition);
        return markers;
    }

    public static bool InDisc(int x, int y, int cx, int cy, int r)
    {
        return (x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r;
    }
}
