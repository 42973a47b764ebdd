using System;

namespace EcoFarm
{
    /// <summary>
    /// The free-oil period the server grants (start time and length in seconds): while it runs no
    /// oil is charged. UpdateTime follows the game clock and raises FreeOilStart when the period
    /// begins and FreeOilFinish when it ends.
    /// </summary>
    public class FreeOilManager
    {
        private uint _startTime;
        private uint _duration;
        private bool _isActive;

        public event Action FreeOilStart;
        public event Action FreeOilFinish;

        public void Initialize(uint startTime, uint duration)
        {
            _startTime = startTime;
            _duration = duration;
        }

        public uint StartTime
        {
            get { return _startTime; }
        }

        public uint Duration
        {
            get { return _duration; }
        }

        public bool IsActive
        {
            get { return _isActive; }
        }

        public void UpdateTime(uint time)
        {
            bool active = _duration > 0 && time >= _startTime && time < _startTime + _duration;
            if (active == _isActive)
            {
                return;
            }
            _isActive = active;
            Action handler = active ? FreeOilStart : FreeOilFinish;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
