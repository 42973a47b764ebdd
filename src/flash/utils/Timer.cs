/*
 * Runs timers inside Unity. Each Timer, an EventDispatcher, creates a GameObject with a
 * TimerInstance component, and the two hold references to each other. Timer.start copies delay and
 * repeatCount into the component and starts its Dispatch coroutine, which waits delay seconds and,
 * when repeatCount is nonzero, fires TIMER_COMPLETE and repeats until repeatCount is reached.
 * Separately, the component's FixedUpdate fires a TIMER event on every physics step. stop ends
 * every coroutine on the component, and Kill destroys all timer objects.
 */
using System;
using flash.events;
using System.Collections;
using UnityEngine;

namespace flash.utils
{
    public class TimerInstance : MonoBehaviour
    {
        public Timer _instance;
        public float delay;
        public int repeatCount = 0;
        public int iteration = 0;
        public GameObject parent;

        public Timer instance
        {
            get
            {
                return _instance;
            }

            set
            {
                _instance = value;
            }
        }

        void Start()
        {
            // Creates the shared "Flash_timers" parent when no active object of that name exists.
            // The second Find then sees the object just made, and this timer moves under it.
            if (GameObject.Find("Flash_timers") == null)
            {
                parent = new GameObject();
                parent.name = "Flash_timers";
            }

            gameObject.transform.SetParent(GameObject.Find("Flash_timers").transform);
            gameObject.name = "Timer"; 
        }

        public void reset()
        {
            // Copies the Timer's delay, repeatCount and current count into the component.
            delay = (float)instance.delay;
            repeatCount = instance.repeatCount;
            iteration = instance.currentCount;
        }

        public void Update()
        {
            
        }

        public void FixedUpdate()
        {
            if (instance != null)
            {
                // Runs on every physics step, 50 times a second at Unity's default 0.02 s step,
                // whether or not start was called. This makes TIMER events independent of delay.
                instance.Updated();
            }
        }

        public void start()
        {
            StartCoroutine(Dispatch());
        }

        IEnumerator Dispatch()
        {
            // With repeatCount 3 and delay 1, iteration reaches 1, 2 and 3 at one-second intervals
            // and TIMER_COMPLETE fires each time, with a restart only while iteration is below 3.
            // A repeatCount of 0 ends after the first wait with no event.
            yield return new WaitForSeconds((float)delay);

            iteration++;
            if (repeatCount != 0)
            {
                if (iteration <= repeatCount)
                {
                    // stop runs before the restart below, so the StopAllCoroutines it calls can't
                    // cancel the new coroutine.
                    instance.stop();
                    instance.Execute();

                    if (iteration < repeatCount)
                        StartCoroutine("Dispatch");
                }
            }
        }
    }

    public class Timer : EventDispatcher
    {
        TimerInstance _instance;
        double m_delay;
        int m_repeatCount;
        int m_iteration;
        bool _running;

        public Timer(double delay, int repeatCount = 0)
            : base(null)
        {
            m_delay = delay;
            m_repeatCount = repeatCount;

            // Each Timer adds a GameObject to the scene as soon as it is constructed, and the
            // component gets a back-reference to this Timer.
            GameObject tempObj = new GameObject();
            _instance = tempObj.AddComponent<TimerInstance>();
            _instance.instance = this;
        }

        public TimerInstance instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public double delay
        {
            get { return m_delay; }
            set
            {
                // Changing delay restarts the timer. Stop ends coroutines started earlier.
                m_delay = value;
                // Setting delay therefore starts the timer even when it had been stopped.
                stop();
                start();
            }
        }

        public void Execute()
        {
            dispatchEvent(new TimerEvent(TimerEvent.TIMER_COMPLETE, false, false));
        }

        public void Updated()
        {
            dispatchEvent(new TimerEvent(TimerEvent.TIMER, false, false));
        }

        public int repeatCount
        {
            get { return m_repeatCount; }
            set { m_repeatCount = value; }
        }

        public int currentCount
        {
            get { return m_iteration; }
        }

        public bool running
        {
            get { return _running; }
        }

        void tick()
        {
            m_iteration++;
            _timerDispatch();
            if (m_repeatCount != 0 && m_iteration >= m_repeatCount)
            {
                stop();
                dispatchEvent(new TimerEvent(TimerEvent.TIMER_COMPLETE, false, false));
            }
        }

        public void start()
        {
            _running = true;
            // The component takes delay and repeatCount only at this point, so a later repeatCount
            // change waits for the next start.
            instance.delay = (float)m_delay;
            instance.repeatCount = m_repeatCount;
            instance.start();
        }

        public void reset()
        {
            // Copies settings and count into the component, stops its coroutines, then zeroes this
            // Timer's count.
            instance.reset();
            stop();
            m_iteration = 0;
        }

        void _start(double param1, Function param2)
        {
            
        }

        IEnumerator _timerDispatch()
        {
            Debug.Log("Coroutine started as well");

            yield return new WaitForSeconds((float)delay);
            
            m_iteration ++;
            if (repeatCount != 0)
            {
                if (m_iteration <= repeatCount)
                {
                    stop();
                    Execute();

                    if (m_iteration < repeatCount)
                        instance.StartCoroutine(_timerDispatch());
                }
            }
        }

        public void stop()
        {
            _running = false;
            instance.StopAllCoroutines();
        }

        public static void Kill()
        {
            // Deletes ALL active timers
            TimerInstance[] timers = UnityEngine.Object.FindObjectsOfType<TimerInstance>();
            foreach (TimerInstance timer in timers)
            {
                // Unity destroys these objects at the end of the frame, which ends their
                // coroutines and FixedUpdate calls.
                GameObject.Destroy(timer.gameObject);
            }
        }
    }

}
