using System;
using UnityEngine;

namespace Jalrinor.Cs
{
    /// <summary>
    /// A round clock on an object, in game time: it runs from StartTimer until stopped, and tells
    /// Stop when it reaches its target time.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        public enum TimerEvent
        {
            Stop
        }

        public float targetTime;
        public bool isRunning;
        public Action<TimerEvent> onTimerEvent;

        float currentTime;

        public float CurrentTime
        {
            get { return currentTime; }
        }

        /// <summary>
        /// The clock of the named object, put on it the first time.
        /// </summary>
        public static Timer GetInstance(string name)
        {
            GameObject go = GameObject.Find(name) ?? new GameObject(name);
            return go.GetComponent<Timer>() ?? go.AddComponent<Timer>();
        }

        public void StartTimer()
        {
            currentTime = 0f;
            isRunning = true;
        }

        public void Pause()
        {
            isRunning = false;
        }

        public void Continue()
        {
            isRunning = true;
        }

        public void Stop()
        {
            isRunning = false;
        }

        void Update()
        {
            if (isRunning)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= targetTime)
                {
                    currentTime = targetTime;
                    isRunning = false;
                    if (onTimerEvent != null)
                    {
                        onTimerEvent(TimerEvent.Stop);
                    }
                }
            }
        }
    }
}
