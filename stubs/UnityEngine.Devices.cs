// Stand-in for the Unity engine and the phone, not Unity itself: clock, screen, platform, stored
// settings, accelerometer, keys and back camera, as the scripts in src/ call them. The phone's
// devices come from environment variables: PHONE_CAMERA_IMAGE (the back camera's frame, an image
// file), PHONE_ACCELERATION ("x,y,z" in g), PHONE_KEYS (held keys, "s,u,p"), PHONE_PLATFORM
// ("IPhonePlayer"; Android otherwise).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static double skipped, lastFrame;

        /// <summary>
        /// Real seconds since the start, plus those that Engine.Advance let pass.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Now; } }

        /// <summary>
        /// The length of the last frame.
        /// </summary>
        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

        private static double Now { get { return Clock.Elapsed.TotalSeconds + skipped; } }

        internal static void Restart()
        {
            Clock.Restart();
            skipped = lastFrame = deltaTime = frameCount = 0;
        }

        internal static void Skip(float seconds)
        {
            skipped += seconds;
        }

        internal static void NextFrame()
        {
            double now = Now;
            deltaTime = (float)(now - lastFrame);
            lastFrame = now;
            frameCount++;
        }
    }

    /// <summary>
    /// A portrait phone. Tests may set another size before they build the scene.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }

        static Screen()
        {
            Reset();
        }

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return Environment.GetEnvironmentVariable("PHONE_PLATFORM") == "IPhonePlayer" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android; }
        }

        /// <summary>
        /// The app runs on the phone.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static void Quit()
        {
            Engine.Quit = true;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }

    public static class Input
    {
        /// <summary>
        /// In g; the phone held upright gives (0, -1, 0).
        /// </summary>
        public static Vector3 acceleration
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("PHONE_ACCELERATION");
                if (string.IsNullOrEmpty(setting)) return new Vector3(0, -1, 0);
                string[] parts = setting.Split(',');
                return new Vector3(Parse(parts[0]), Parse(parts[1]), Parse(parts[2]));
            }
        }

        public static bool GetKey(string name)
        {
            string setting = Environment.GetEnvironmentVariable("PHONE_KEYS") ?? "";
            return Array.IndexOf(setting.Split(','), name) >= 0;
        }

        private static float Parse(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public class Texture
    {
        protected int w = 16, h = 16;

        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    /// <summary>
    /// The back camera shows the image file that PHONE_CAMERA_IMAGE names, and from the next frame
    /// on another file when the setting names it. Until Play, the texture has a 16 x 16 placeholder
    /// size.
    /// </summary>
    public class WebCamTexture : Texture
    {
        private ImageResult frame;
        private string shown;
        private int captured;

        public int videoRotationAngle;
        public bool videoVerticallyMirrored;

        public WebCamTexture() { }

        public WebCamTexture(string deviceName) { }

        /// <summary>
        /// One back camera when the setting names a file, else none.
        /// </summary>
        public static WebCamDevice[] devices
        {
            get
            {
                if (string.IsNullOrEmpty(ImagePath)) return new WebCamDevice[0];
                return new[] { new WebCamDevice { name = "Back Camera", isFrontFacing = false } };
            }
        }

        private static string ImagePath { get { return Environment.GetEnvironmentVariable("PHONE_CAMERA_IMAGE"); } }

        public void Play()
        {
            if (devices.Length == 0) return;
            Capture();
        }

        private void Capture()
        {
            captured = Time.frameCount;
            if (string.IsNullOrEmpty(ImagePath) || ImagePath == shown) return;
            shown = ImagePath;
            frame = ImageResult.FromMemory(File.ReadAllBytes(shown), ColorComponents.RedGreenBlue);
            w = frame.Width;
            h = frame.Height;
        }

        /// <summary>
        /// y counts from the bottom row.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (captured != Time.frameCount) Capture();
            int i = ((h - 1 - y) * w + x) * 3;
            return new Color(frame.Data[i] / 255f, frame.Data[i + 1] / 255f, frame.Data[i + 2] / 255f);
        }
    }
}
