// Small replacement for the AlleTro library's timers: they count down on the engine's frames,
// gameplay timers in game time (stopped by a zero timeScale), global ones in real time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleTro.Timer
{
    public class Timer
    {
        internal readonly float period;
        internal readonly Action callback;
        internal readonly object owner;
        internal readonly bool repeat, global;

        internal Timer(float seconds, Action callback, object owner, bool repeat, bool global)
        {
            period = RemainingTime = seconds;
            this.callback = callback;
            this.owner = owner;
            this.repeat = repeat;
            this.global = global;
        }

        /// <summary>Seconds until the timer next fires.</summary>
        public float RemainingTime { get; internal set; }
    }

    public class TimerManager : MonoBehaviour
    {
        private static TimerManager instance;
        private readonly List<Timer> timers = new List<Timer>();
        private readonly List<(int frame, Action callback)> nextFrame = new List<(int, Action)>();

        /// <summary>The manager of the scene, made on first use.</summary>
        public static TimerManager Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("TimerManager").AddComponent<TimerManager>();
                return instance;
            }
        }

        public Timer AddGlobalTimer(float seconds, Action callback, object owner, bool repeat) => add(new Timer(seconds, callback, owner, repeat, true));

        public Timer AddGameplayTimer(float seconds, Action callback, object owner, bool repeat = false) => add(new Timer(seconds, callback, owner, repeat, false));

        private Timer add(Timer timer)
        {
            timers.Add(timer);
            return timer;
        }

        public void RemoveAllTimersFrom(object owner) => timers.RemoveAll(t => t.owner == owner);

        public void RemoveAllGlobalTimersFrom(object owner) => timers.RemoveAll(t => t.global && t.owner == owner);

        /// <summary>Calls back once, on the next frame.</summary>
        public void NotifyOnNextFrame(Action callback) => nextFrame.Add((Time.frameCount, callback));

        private void Update()
        {
            foreach (var due in nextFrame.FindAll(n => n.frame < Time.frameCount))
            {
                nextFrame.Remove(due);
                due.callback();
            }
            foreach (Timer timer in timers.ToArray())
            {
                if (!timers.Contains(timer)) continue;
                timer.RemainingTime -= timer.global ? Time.unscaledDeltaTime : Time.deltaTime;
                if (timer.RemainingTime > 0) continue;
                if (timer.repeat) timer.RemainingTime += timer.period;
                else timers.Remove(timer);
                timer.callback();
            }
        }
    }
}
