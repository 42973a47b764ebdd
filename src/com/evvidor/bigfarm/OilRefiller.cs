/*
 * Keeps an oil stock that gains one unit for every 120 time units that pass while the stock is
 * below its cap, and reports each refill decision to the server as a packet. initialize must run
 * once, after TimeManager is initialized, before the other calls do anything. UpdateTime receives
 * the clock and credits whole elapsed periods through GameController and a take packet, or
 * otherwise refreshes the HUD countdown. OnOilModified receives the new stock and sends a start or
 * stop packet when the stock crosses the cap. The two methods share _time, _lastAutoRefillTime and
 * _refilling, so OnOilModified works from whatever time UpdateTime last stored.
 */
using System;
using com.evvidor.bigfarm.network;
using EcoFarm.Core;

namespace com.evvidor.bigfarm
{
    public class OilRefiller
    {
        private uint _time;
        private uint _value;
        private uint _maxValue;
        private uint _lastAutoRefillTime;
        private bool _initialized;
        private bool _refilling;
        /// <summary>
        /// While this is true, OnOilModified does not raise RefillStop. UpdateTime sets it around
        /// the resource change and then raises the stop itself after OilGenerated, so subscribers
        /// see the generated amount first.
        /// </summary>
        private bool _ignoreUpdate = false;
        private static OilRefiller _instance;
        private const uint AutoRefillTime = 120;

        public event Action RefillStart;
        public event Action RefillStop;
        public event Action RefillResume;
        public event Action<int> OilGenerated;

        public OilRefiller()
        {
        }

        public void initialize(uint value, uint max, uint lastAutoRefillTime)
        {
            if (_initialized)
            {
                throw new Exception("OilRefiller already initialized");
            }
            if (!Singleton<TimeManager>.Instance.Initialized)
            {
                throw new Exception("TimeManager not initialized");
            }
            _initialized = true;
            _maxValue = max;
            _lastAutoRefillTime = lastAutoRefillTime;
            _value = value;
            // A stock already at or above the cap starts idle. A stock below it resumes refilling
            // from the stored refill point, not from now.
            _refilling = _value < _maxValue;
            if (_refilling)
            {
                OnRefillResume();
            }
        }

        public void UpdateTime(uint time)
        {
            // The time is stored before the guards so OnOilModified has a current clock even while
            // idle or uninitialized.
            _time = time;
            if (!_initialized || !_refilling)
            {
                return;
            }
            // Guards the unsigned subtraction: a clock at or behind the refill point gives 0
            // instead of wrapping to a huge value.
            uint elapsed = _time <= _lastAutoRefillTime ? 0u : _time - _lastAutoRefillTime;
            if (elapsed >= AutoRefillTime)
            {
                uint count = elapsed / AutoRefillTime;
                uint modulo = elapsed % AutoRefillTime;
                // Example: refill point 1000 and time 1310 give elapsed 310, count 2 and modulo
                // 70. With stock 9 and cap 10 the count is clamped to 1, while modulo stays 70.
                count = _maxValue <= _value ? 0u : Math.Min(count, _maxValue - _value);
                BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.MethodOilGeneratorTake);
                packet.addField(BigFarmNetworkPacket.FIELD_QTY, count);
                packet.addField(BigFarmNetworkPacket.FieldModulo, modulo);
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, _time);
                BigFarmNetwork.instance.sendPacket(packet, null);
                // Advances by the credited periods only, so in the example the point moves to 1120
                // and the remaining time is kept for the next period.
                _lastAutoRefillTime = _lastAutoRefillTime + count * AutoRefillTime;
                _ignoreUpdate = true;
                GameController.instance.modifyResourceValue("item_oil", (int)count);
                OnOilGenerated((int)count, (int)modulo, _time);
                if (_ignoreUpdate)
                {
                    _ignoreUpdate = false;
                    if (!_refilling)
                    {
                        OnRefillStop(_time);
                    }
                }
            }
            else
            {
                // Time left in the current 120-unit period; for example, elapsed 45 shows 75.
                UpdateGui(120 - (int)elapsed);
            }
        }

        public void OnOilModified(uint newValue)
        {
            if (!_initialized)
            {
                UnityEngine.Debug.LogError("Oil refiller not initialized yet");
                return;
            }
            _value = newValue;
            // Starting fresh resets the refill point to now, so time spent at the cap never counts
            // toward a refill.
            if (!_refilling && newValue < _maxValue)
            {
                BigFarmNetworkPacket startPacket = new BigFarmNetworkPacket(BigFarmNetworkPacket.MethodOilGeneratorStart);
                startPacket.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, _time);
                BigFarmNetwork.instance.sendPacket(startPacket, null);
                _lastAutoRefillTime = _time;
                _refilling = true;
                OnRefillStart(_time);
            }
            if (_refilling && newValue >= _maxValue)
            {
                BigFarmNetworkPacket stopPacket = new BigFarmNetworkPacket(BigFarmNetworkPacket.MethodOilGeneratorStop);
                stopPacket.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, _time);
                BigFarmNetwork.instance.sendPacket(stopPacket, null);
                _refilling = false;
                if (!_ignoreUpdate)
                {
                    OnRefillStop(_time);
                }
            }
            // Recomputed after a possible start, so a fresh start shows the full 120.
            uint elapsed = _time <= _lastAutoRefillTime ? 0u : _time - _lastAutoRefillTime;
            UpdateGui(120 - (int)elapsed);
        }

        private void UpdateGui(int timeLeft)
        {
            EcoFarm.Game.Facade.UserInterface.HomeHud.UpdateOil((int)_value, (int)_maxValue, timeLeft);
        }

        public uint Value
        {
            get { return _value; }
        }

        public uint MaxValue
        {
            get { return _maxValue; }
        }

        /// <summary>
        /// Copying the delegate to a local before the null check means a subscriber removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnRefillStart(uint time)
        {
            Action handler = RefillStart;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnRefillStop(uint time)
        {
            Action handler = RefillStop;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnRefillResume()
        {
            Action handler = RefillResume;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Only the count reaches subscribers; modulo and time are not passed on.
        /// </summary>
        protected virtual void OnOilGenerated(int cnt, int modulo, uint time)
        {
            Action<int> handler = OilGenerated;
            if (handler != null)
            {
                handler(cnt);
            }
        }
    }
}
