/*
 * Holds collected bonus objects until a tray for their collection appears, keeps them circling
 * their anchor in the meantime, and then sends them to tray targets in queue order. AddElement
 * enqueues an object and Update recomputes every waiting object's offset each frame. OnTrayShowed
 * releases the leading objects that match the tray, and OnFlyFinished tracks objects in flight so
 * the caller learns when the last one lands. Initialize must be called before any other member,
 * because it creates both collections.
 */
using com.evvidor.bigfarm.library;
using System.Collections.Generic;
using UnityEngine;



namespace EcoFarm
{
    public class FlyingCollectionsElements
    {
        private Queue<BonusObject> _bonusQueue;

        private List<BonusObject> _flyingBonusQueue;

        private float _angle;

        private BonusObject _firstStakedObject;

        public void Initialize()
        {
            _bonusQueue = new Queue<BonusObject>();
            _flyingBonusQueue = new List<BonusObject>();
        }

        public void AddElement(BonusObject bonusObject)
        {
            _bonusQueue.Enqueue(bonusObject);

            // The third object queued while no marker is set becomes the marker. When it is
            // released, everything still queued is released with it.
            if (_bonusQueue.Count > 2 && _firstStakedObject == null)
            {
                _firstStakedObject = bonusObject;
            }
        }

        public void Update()
        {
            // The radius swings between 1/8 and 3/8 of the screen height as sin(2·angle) moves
            // from 1 to -1.
            var r = (Screen.height / 4f) - (Screen.height / 8f) * Mathf.Sin(_angle * 2);

            int count = _bonusQueue.Count;
            // When a marker is set, only the objects up to and including it share out the circle.
            // With the marker third, count is 3, the angles are spaced 120° apart, and every later
            // object shares the last slot, because idx stops growing.
            if (_firstStakedObject != null)
            {
              count = 0;
              foreach (var bonus in _bonusQueue)
              {
                count++;

                if (bonus == _firstStakedObject)
                  break;
              }
            }

            _angle += 2 * Time.deltaTime;

            int idx = 0;
            foreach (var bonus in _bonusQueue)
            {
                var a = (float)(_angle + (2 * System.Math.PI) / count * idx);
                bonus.TargetOffset = new Vector3(Mathf.Sin(a) * r, Mathf.Cos(a) * r);

                if (idx + 1 < count)
                    idx++;
            }
        }

        public bool IsEmpty { get { return _bonusQueue.Count == 0; } }

        public LibraryItem GetRequiredCollection()
        {
            // Queue.Peek throws on an empty queue, so callers should check IsEmpty first.
            return _bonusQueue.Peek().LibraryItem.elementOfCollection;
        }

        /// <summary>
        /// Spreads all remaining objects over a quarter arc with radius 0.4 × screen height,
        /// stepping π/(2·count) per object. It then empties the queue and clears the marker.
        /// </summary>
        private void setTargetsToStackedElements(Transform target)
        {
          int stackedObjectIndex = 0;
          int count = _bonusQueue.Count;
          float r = Screen.height * 0.4f;

          foreach (var bonus in _bonusQueue)
          {
            bonus.TargetObject = target;

            var a = (float)((System.Math.PI / (2 * count)) * stackedObjectIndex);
            bonus.TargetOffset = new Vector3(Mathf.Sin(a) * r, Mathf.Cos(a) * r);
            bonus.IsWaiting = false;
            _flyingBonusQueue.Add(bonus);

            stackedObjectIndex++;
          }

          _bonusQueue.Clear();
          _firstStakedObject = null;
        }

        /// <summary>
        /// Stops at the first object from a different collection. Reaching the marker sends the
        /// rest of the queue to that same target.
        /// </summary>
        public void OnTrayShowed(CollectionTray tray)
        {
            bool firstObject = false;
            while (_bonusQueue.Count > 0 )
            {
                var item = _bonusQueue.Peek();
                var element = item.LibraryItem;
                var collection = element.elementOfCollection;
                
                if (collection != tray.Collection)
                    break;

                _bonusQueue.Dequeue();
                firstObject = true;
                SetBonusObjectTarget(item, tray.GetTargetElement(item.LibraryItem));

                if (item == _firstStakedObject)
                {
                  setTargetsToStackedElements(item.TargetObject);
                  break;
                }
               
            }

            // The tray's coroutines are stopped only if at least one object was released to it.
            if (firstObject)
              tray.StopAllCoroutines();
        }

        /// <summary>
        /// Returns true once the last flying object has been removed.
        /// </summary>
        public bool OnFlyFinished(BonusObject bonusObject)
        {
            _flyingBonusQueue.Remove(bonusObject);
            return _flyingBonusQueue.Count == 0;
        }

        public void SetBonusObjectTarget(BonusObject bonusObject, Transform target)
        {
            bonusObject.TargetObject = target;
            bonusObject.TargetOffset = Vector3.zero;
            bonusObject.IsWaiting = false;

            _flyingBonusQueue.Add(bonusObject);
        }
    }
}
