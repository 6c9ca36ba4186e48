// Stand-in for Unity's device access: touches (set by the host), the screen, system memory, the on-screen keyboard,
// the microphone (it records silence) and the asset cache.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// The touches of this frame; the host sets them, as a touch screen would.
        /// </summary>
        public static Touch[] touches { get; set; } = new Touch[0];
    }

    public static class Screen
    {
        public static float dpi
        {
            get { return 160f; }
        }
    }

    /// <summary>
    /// There is no graphics device behind the stand-in renderer, so it has no video memory.
    /// </summary>
    public static class SystemInfo
    {
        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default
    }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            return new TouchScreenKeyboard { text = text, active = true };
        }
    }

    /// <summary>
    /// A recording is a silent clip that fills in simulated time; the device hands over its first sample at once.
    /// The machine has one microphone, the default (a null or empty name), named as below: any other name finds no
    /// device, so nothing records.
    /// </summary>
    public static class Microphone
    {
        const string device = "Stand-in Microphone";
        static AudioClip clip;
        static float startTime;
        static bool loop;

        static bool Known(string deviceName)
        {
            return string.IsNullOrEmpty(deviceName) || deviceName == device;
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!Known(deviceName))
                return null;
            clip = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false);
            startTime = Time.time;
            Microphone.loop = loop;
            return clip;
        }

        public static bool IsRecording(string deviceName)
        {
            return Known(deviceName) && clip != null && (loop || Time.time - startTime < clip.length);
        }

        public static int GetPosition(string deviceName)
        {
            if (clip == null || !Known(deviceName))
                return 0;
            int recorded = 1 + (int)((Time.time - startTime) * clip.frequency);
            return loop ? recorded % clip.samples : Math.Min(recorded, clip.samples);
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }
}
