/*
 * A single reward icon that flies across the screen. `Initialize` sets its item, value and icon, a
 * random starting velocity and smoothing time, and its target type, which is detected from the
 * item id when `Auto` is passed. `BonusManager` calls `OnUpdate` each frame, which smooth-damps
 * the icon toward its target plus offset and keeps the tail under it in world space. It fades the
 * icon near the end and fires `OnFlyComplete` once the icon is within 0.3 units, unless
 * `IsWaiting` holds it in flight.
 */
using UnityEngine;
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;

namespace EcoFarm
{
    public class BonusObject : MonoBehaviour
    {
        [SerializeField] private AssetIcon _icon;

        [SerializeField] private Transform _tail;
        public Action<BonusObject> OnFlyComplete;
        /// <summary>
        /// While true, the object keeps following its target but never completes. It is set for
        /// collection items.
        /// </summary>
        public bool IsWaiting;

        /// <summary>
        /// Screen-space offset added to the target position every frame.
        /// </summary>
        public Vector3 TargetOffset;
        public Transform TargetObject;

        /// <summary>
        /// Velocity carried between `SmoothDamp` calls. It is seeded with a random kick, so each
        /// icon curves differently.
        /// </summary>
        Vector3 _velocity;

        /// <summary>
        /// Smoothing time passed to `SmoothDamp`; smaller values arrive faster.
        /// </summary>
        float _speed;

        public enum TargetTypeEnum
        {
            Money,
            Coins,
            Experience,
            Oil,
            Collection,
            Reputation,
            GameFieldObject,
            Any,
            Auto
        }

        public string ItemId { get; private set; }
        public string LibraryItemId { get; private set; }
        public LibraryItem LibraryItem { get; private set; }
        public TargetTypeEnum TargetType { get;  private set; }
        public int Value { get; private set; }
        public bool FlyingText { get; private set; }

        /// <summary>
        /// Called on every reuse from the pool, so all per-flight state is reset here.
        /// </summary>
        public void Initialize(string itemId, int value, bool flyingText = false, TargetTypeEnum targetType = TargetTypeEnum.Auto)
        {
            ItemId = itemId;
            Value = value;
            FlyingText = flyingText;

            var splits = UnityEngine.Array.Split(ItemId, " ", ":");
            // The library id is the first element of `ItemId` split on the space and colon
            // separators.
            LibraryItemId = splits.shift() as string;
            LibraryItem = Library.instance.getItemById(LibraryItemId);

            // Random x of 500–3000 and y of 100–150 give each flight a different initial sweep.
            _velocity = new Vector3(UnityEngine.Random.Range(500f, 3000f), UnityEngine.Random.Range(100f, 150f));
            _speed = UnityEngine.Random.Range(0.1f, 0.5f);
            TargetType = targetType == TargetTypeEnum.Auto ? DetectTargetType(LibraryItemId) : targetType;

            IsWaiting = TargetType == TargetTypeEnum.Collection;
            
            
            
            // An unknown id is logged and the icon tinted red. An item with a null url leaves the
            // icon and its color as they were before.
            if (LibraryItem == null)
            {
                Debug.LogError("Wrong libraryItem  id " + LibraryItemId);
                _icon.Color = Color.red;
            }
            else
            {
                
                if (LibraryItem.url != null)
                {
                    
                    _icon.Load(LibraryItem);
                    _icon.Color = Color.white;
                }
            }
        }

        /// <summary>
        /// Fixed currency ids map directly to target types; other items become `Collection` when
        /// they belong to a collection, and `Any` otherwise.
        /// </summary>
        private static TargetTypeEnum DetectTargetType(string itemId)
        {
            switch (itemId)
            {
                case "item_experience":
                    return TargetTypeEnum.Experience;
                case "item_money":
                    return TargetTypeEnum.Money;
                case "item_coin":
                    return TargetTypeEnum.Coins;
                case "item_oil":
                    return TargetTypeEnum.Oil;
                case "item_reputation_points":
                    return TargetTypeEnum.Reputation;
            }

            var libraryItem = Library.instance.getItemById(itemId);
            if (libraryItem != null && libraryItem.elementOfCollection != null)
                return TargetTypeEnum.Collection;

            return TargetTypeEnum.Any;
        }

        public void OnUpdate()
        {
            // Field-object targets live in world space and are projected to the screen. UI targets
            // are used as they are, and a missing target falls back to the screen center.
            var target = TargetObject != null
                ? (TargetType == TargetTypeEnum.GameFieldObject
                    ? Camera.main.WorldToScreenPoint(TargetObject.position)
                    : TargetObject.position)
                : new Vector3(Screen.width / 2f, Screen.height / 2f);

            target += TargetOffset;

            if (IsWaiting)
            {
                transform.position = Vector3.SmoothDamp(transform.position, target, ref _velocity, _speed); 
                _tail.transform.position = Camera.main.ScreenToWorldPoint(transform.position);
            }
            else
            {
                var distance = Vector3.Distance(target, transform.position);
                // Below 0.3 units the flight counts as arrived. Between 0.3 and 0.9, alpha is set
                // to the distance, so at 0.5 the icon is half transparent.
                if (distance >= 0.3f)
                {
                    transform.position =
                        Vector3.SmoothDamp(transform.position, target, ref _velocity, _speed);

                    _tail.transform.position = Camera.main.ScreenToWorldPoint(transform.position);

                    if (distance < 0.9f)
                    {
                        var color = _icon.Color;
                        color.a = distance;

                        _icon.Color = color;
                    }
                }
                else
                {
                    // The collection tray is notified before the completion callback, which
                    // returns this object to the pool.
                    if (TargetType == TargetTypeEnum.Collection)
                    {
                        Game.Facade.UserInterface.CommonHud.CollectionTray.OnBonusFlyComplete(this);
                    }

                    if (OnFlyComplete != null)
                    {
                        OnFlyComplete(this);
                    }
                }
            }
        }
    }
}
