// Stand-in for the engine's Time: a simulated clock that the engine loop moves by a fixed step per
// frame, so that waits are exact and runs repeatable.
namespace UnityEngine
{
    public static class Time
    {
        static float _time, _unscaledTime, _deltaTime, _unscaledDeltaTime;
        static int _frameCount;

        public static float timeScale = 1f;

        public static float time { get { return _time; } }
        public static float deltaTime { get { return _deltaTime; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return _unscaledTime; } }
        public static int frameCount { get { return _frameCount; } }

        internal static void Advance(float step)
        {
            _frameCount++;
            _unscaledDeltaTime = step;
            _deltaTime = step * timeScale;
            _unscaledTime += step;
            _time += _deltaTime;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _deltaTime = _unscaledDeltaTime = 0f;
            _frameCount = 0;
            timeScale = 1f;
        }
    }
}
