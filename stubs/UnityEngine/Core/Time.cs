// Stand-in for Unity's UnityEngine.Time (engine stand-in, see README): advanced by EngineHost.Frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime;
        static float s_Time;
        static float s_UnscaledTime;
        static float s_LevelLoadTime;
        static int s_FrameCount;
        internal static float s_FixedTime;
        internal static float s_FixedAccumulator;
        internal static bool s_InFixedStep;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float time
        {
            get { return s_InFixedStep ? s_FixedTime : s_Time; }
        }

        // Simulated: the sum of the frames' unscaled steps, so runs are repeatable.
        public static float realtimeSinceStartup
        {
            get { return s_UnscaledTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledTime += unscaledDelta;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub passes any
            // frame step through, scaled only by timeScale.
            s_DeltaTime = unscaledDelta * timeScale;
            s_Time += s_DeltaTime;
            s_FixedAccumulator += s_DeltaTime;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        internal static void Reset()
        {
            s_DeltaTime = s_Time = s_UnscaledTime = s_LevelLoadTime = 0f;
            s_FixedTime = s_FixedAccumulator = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
