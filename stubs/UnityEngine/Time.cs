// Stand-in for Unity's engine: Time (game time advanced by the frame loop, 1/60 s a frame; no real waiting).
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return Engine.FrameSeconds * Engine.timeScale; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(Engine.time - Engine.levelLoadTime); }
        }

        public static float realtimeSinceStartup
        {
            get { return Engine.frameCount / 60f; }
        }
    }
}
