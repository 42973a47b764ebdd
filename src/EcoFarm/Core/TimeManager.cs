/*
 * Keeps a client clock in step with server Unix time. Initialize stores the server time together
 * with the local realtime at that moment, and each Update adds the realtime elapsed since then.
 * Once a next-midnight time is set, Update raises the global midnight event and the Midnight event
 * as the clock passes it, then moves it one day later. Kill resets the clock and removes every
 * Midnight subscriber.
 */
using System;
using System.Diagnostics;
using com.evvidor.bigfarm;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EcoFarm.Core {
	public sealed class TimeManager : Singleton<TimeManager> {
		private const uint SecondsInDay = 24*60*60;
		private bool _initialized;
		private float _initializeRealtimeSinceStartup;
		private uint _initializeServerUnixTime;
		private double _currentUnixTime;
		private uint _currentUnixTimeRound;
		private uint _timeOfNextMidnight;

		public event Action Midnight;
		
		private void Update() {
			if (!_initialized) {
				return;
			}
			_currentUnixTime = _initializeServerUnixTime + TimeSinceInitialize;
			_currentUnixTimeRound = (uint) _currentUnixTime;

			// A value of zero means no midnight is being tracked. Only one day is added per frame,
			// so a gap of several days fires once per frame until it catches up.
			if (_timeOfNextMidnight > 0 && _timeOfNextMidnight <= _currentUnixTime) {
				_timeOfNextMidnight += SecondsInDay;
				BigFarmDispatcher.dispatchEvent(new BigFarmEvent(BigFarmEvent.ON_TIME_MIDNIGHT));

				OnMidnight();
			}
		}

		public bool Initialized {
			get { return _initialized; }
		}

		public double UnixTime {
			get { return _currentUnixTime; }
		}

		public uint UnixTimeRound {
			get { return _currentUnixTimeRound; }
		}

		public double TimeSinceInitialize {
			get { return Time.realtimeSinceStartup - _initializeRealtimeSinceStartup; }
		}

		public uint TimeToNextMidnight {
			get {
				// If the stored midnight is already behind the clock, as when it is zero, a full
				// day is reported.
				return _timeOfNextMidnight >= _currentUnixTime ? _timeOfNextMidnight - _currentUnixTimeRound : SecondsInDay;
			}
		}

		public void Initialize(uint serverUnixTime) {
			_initialized = true;
			_initializeRealtimeSinceStartup = Time.realtimeSinceStartup;
			_initializeServerUnixTime = serverUnixTime;
			_currentUnixTime = _initializeServerUnixTime;
			_currentUnixTimeRound = _initializeServerUnixTime;

		}

		public void SetTimeOfNextMidnight(uint timeOfNextMidnight) {
			_timeOfNextMidnight = timeOfNextMidnight;
			
			if (_timeOfNextMidnight == 0) {
				return;
			}
			
			var now = _currentUnixTimeRound;
			// Rolls a stale value forward by whole days; for example, a midnight of 100 with now
			// at 1000 becomes 86500.
			while (_timeOfNextMidnight <= now) {
				_timeOfNextMidnight += SecondsInDay;
			}
		}

		public void Kill() {
			_initialized = false;
			_initializeServerUnixTime = 0;
			_currentUnixTime = 0;
			_initializeRealtimeSinceStartup = 0;
			_timeOfNextMidnight = 0;
			Midnight = null;
		}

		private void OnMidnight() {
			if (Midnight != null) {
				Midnight();
			}
		}
		
	}
}
