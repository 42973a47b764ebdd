/*
 * Animates numeric properties of any object over a fixed number of frames, reading and writing
 * them by reflection. A tween is built or taken from a static pool of up to 30 instances. animate
 * records each property's current value as its start, and start registers the tween with
 * TweenManager, which calls update on it. update maps frame/duration through the transition
 * function and handles delay, repeats and reversed cycles. After its last cycle the tween clears
 * itself back into the pool.
 */
using flash.events;
using UnityEngine;

namespace com.evvidor.transitions
{
    public class Tween
    {
        public delegate void TweenCallback();

        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onRepeat;
        public TweenCallback onComplete;
        private object _targetObject;
        private uint _durationInFrames;
        private string _transitionName;
        private Transitions.Function _transitionFunc;
        /// <summary>
        /// Negative values count down a start or repeat delay; the counter is clamped to the
        /// duration.
        /// </summary>
        private int _currFrame;
        private int _prevFrame;
        private int _restFrames;
        private int _deltaFrame;
        /// <summary>
        /// 1 plays once, 0 repeats without end, and larger values count the cycles still to play.
        /// </summary>
        private int _repeatCount;
        /// <summary>
        /// -1 until the first frame plays; with _reverse set, odd cycles run backwards.
        /// </summary>
        private int _currentCycle;
        private int _repeatDelay;
        private bool _reverse;
        private bool _roundToInt;
        private int _delay;
        private Vector<string> _properties;
        private Vector<double> _startValues;
        private Vector<double> _endValues;
        private TweenManager _tweenManager;
        private bool _isStarted;
        private const int MAX_CACHE_CAPACITY = 30;
        private static Vector<Tween> _cache;
        private const string defaultTransition = "linear";

        public Tween(object target, uint durationInFrames, string transition = "linear")
        {
            _isStarted = false;
            reset(target, durationInFrames, transition);
        }

        public void reset(object target, uint durationInFrames, object transition = null)
        {
            if (transition == null)
            {
                transition = defaultTransition;
            }
            if (_tweenManager == null)
            {
                _tweenManager = TweenManager.instance;
            }
            // Stopping first takes a reused tween out of the manager before it is retargeted.
            stop();
            _targetObject = target;
            // A zero duration becomes one frame, so the ratio in update never divides by zero.
            _durationInFrames = durationInFrames <= 0 ? 1u : durationInFrames;
            _currFrame = 0;
            _delay = _repeatDelay = 0;
            _reverse = _roundToInt = false;
            _repeatCount = 1;
            _currentCycle = -1;
            if (transition is string)
            {
                transitionName = transition.ToString();
            }
            else if (transition is Transitions.Function)
            {
                transitionFunc = transition as Transitions.Function;
            }
            else
            {
                Debug.LogError("Параметр transition может быть только string или Function");
            }
            onStart = null;
            onUpdate = null;
            onRepeat = null;
            onComplete = null;
            // Lists are emptied rather than replaced so pooled tweens reuse them; after clear they
            // are null and new ones are made.
            if (_properties != null)
            {
                _properties.length = 0;
            }
            else
            {
                _properties = new Vector<string>(new string[0]);
            }
            if (_startValues != null)
            {
                _startValues.length = 0;
            }
            else
            {
                _startValues = new Vector<double>(new double[0]);
            }
            if (_endValues != null)
            {
                _endValues.length = 0;
            }
            else
            {
                _endValues = new Vector<double>(new double[0]);
            }
        }

        /// <summary>
        /// The name must be a public property of the target whose value converts to double. Without
        /// a target the call does nothing.
        /// </summary>
        public void animate(string property, double endValue)
        {
            if (_targetObject == null)
            {
                return;
            }
            _properties.push(new string[] { property });
            _startValues.push(new double[] { System.Convert.ToDouble(_targetObject.GetType().GetProperty(property).GetValue(_targetObject, null)) });
            _endValues.push(new double[] { endValue });
        }

        public void update(FEvent fevent = null)
        {
            // A single-shot tween already at its last frame does nothing more.
            if (_repeatCount == 1 && _currFrame == _durationInFrames)
            {
                return;
            }
            uint prevFrame = (uint)_currFrame;
            _currFrame++;
            // Frames at or below zero are delay. A delay of 3 starts the counter at -3; three
            // updates return here and the fourth plays frame 1.
            if (_currFrame <= 0)
            {
                return;
            }
            if (_currFrame > _durationInFrames)
            {
                _currFrame = (int)_durationInFrames;
            }
            // onStart fires once, on the first played frame, moving the cycle from -1 to 0.
            if (_currentCycle < 0 && prevFrame <= 0 && _currFrame > 0)
            {
                _currentCycle++;
                if (onStart != null)
                {
                    onStart();
                }
            }
            // Duration 4 at frame 1 gives 0.25, so a linear move from 10 to 30 sets 15; on a
            // reversed cycle the function gets 0.75, giving 25.
            double ratio = (double)_currFrame / (double)_durationInFrames;
            bool reversed = _reverse && _currentCycle % 2 == 1;
            int count = _properties.length;
            double transitionValue = reversed ? _transitionFunc(1 - ratio) : _transitionFunc(ratio);
            for (int i = 0; i < count; i++)
            {
                double startValue = _startValues.args[i];
                double endValue = _endValues.args[i];
                double delta = endValue - startValue;
                double value = startValue + transitionValue * delta;
                if (_roundToInt)
                {
                    value = Mathf.Round((float)value);
                }
                System.Reflection.PropertyInfo propertyInfo = _targetObject.GetType().GetProperty(_properties.indexOf(i));
                // The double is converted to the property's own type before it is set.
                object converted = System.Convert.ChangeType(value, propertyInfo.PropertyType);
                propertyInfo.SetValue(_targetObject, converted, null);
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            // Reaching the last frame either rewinds past the repeat delay for another cycle or
            // ends the tween.
            if (prevFrame < _durationInFrames && _currFrame >= _durationInFrames)
            {
                if (_repeatCount == 0 || _repeatCount > 1)
                {
                    _currFrame = -_repeatDelay;
                    _currentCycle++;
                    if (_repeatCount > 1)
                    {
                        _repeatCount--;
                    }
                    if (onRepeat != null)
                    {
                        onRepeat();
                    }
                }
                else
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    // The pool clears this instance, so a reference the caller keeps then points
                    // at a cleared object that getFromCache may hand out again.
                    setToCache(this);
                }
            }
        }

        public void start()
        {
            // The flag keeps the tween from being registered with the manager twice.
            if (!_isStarted)
            {
                _tweenManager.addTween(this);
                _isStarted = true;
            }
        }

        public void stop()
        {
            if (_isStarted)
            {
                _tweenManager.removeTween(this);
                _isStarted = false;
            }
        }

        /// <summary>
        /// Leaves the tween unusable until reset, which fetches the manager and new lists again.
        /// </summary>
        public void clear()
        {
            stop();
            onComplete = null;
            onStart = null;
            onUpdate = null;
            onRepeat = null;
            _targetObject = null;
            _transitionName = null;
            _transitionFunc = null;
            _properties = null;
            _startValues = null;
            _endValues = null;
            _durationInFrames = 0;
            _currFrame = 0;
            _repeatCount = 0;
            _currentCycle = 0;
            _repeatDelay = 0;
            _delay = 0;
            _reverse = false;
            _roundToInt = false;
            _tweenManager = null;
        }

        public double delay
        {
            get
            {
                return _delay;
            }
            set
            {
                // Shifts the frame counter by the change in delay: going from 0 to 5 at frame 0
                // moves it to -5, five extra frames of waiting.
                _currFrame = _currFrame + _delay - (int)value;
                _delay = (int)value;
            }
        }

        public string transitionName
        {
            get
            {
                return _transitionName;
            }
            set
            {
                _transitionName = value;
                _transitionFunc = Transitions.getTransition(value);
            }
        }

        public Transitions.Function transitionFunc
        {
            get
            {
                return _transitionFunc;
            }
            set
            {
                // A function set directly is named "custom".
                _transitionName = "custom";
                _transitionFunc = value;
            }
        }

        /// <summary>
        /// properties and endValues are paired by index, and the tween starts at once.
        /// </summary>
        public static Tween To(object target, uint durationInFrames, string[] properties, double[] endValues, string transition = "linear")
        {
            Tween tween = Tween.getFromCache(target, durationInFrames, transition);
            for (int i = 0; i < properties.Length; i++)
            {
                tween.animate(properties[i], endValues[i]);
            }
            tween.start();
            return tween;
        }

        public static void setToCache(Tween tween)
        {
            if (_cache == null)
            {
                _cache = new Vector<Tween>(MAX_CACHE_CAPACITY, true);
            }
            tween.clear();
            // The cleared tween goes into the first empty slot; with all 30 slots full it is not
            // kept.
            for (int i = 0; i < MAX_CACHE_CAPACITY; i++)
            {
                if (_cache.indexOf(i) == null)
                {
                    _cache.insertIn(i, tween);
                    return;
                }
            }
        }

        /// <summary>
        /// Takes the first stored tween, resets it for the new target and empties its slot; with
        /// none stored, a new tween is created.
        /// </summary>
        public static Tween getFromCache(object target, uint durationInFrames, string transition = "linear")
        {
            Tween tween = null;
            if (_cache != null)
            {
                for (int i = 0; i < MAX_CACHE_CAPACITY; i++)
                {
                    if (_cache.indexOf(i) != null)
                    {
                        tween = _cache.indexOf(i);
                        tween.reset(target, durationInFrames, transition);
                        _cache.args[i] = null;
                        return tween;
                    }
                }
            }
            return new Tween(target, durationInFrames, transition);
        }
    }
}
