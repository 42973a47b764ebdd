/*
 * Keeps one MonoBehaviour, created on first use, with a list of entries sorted by descending
 * priority. Registering inserts into the list and the three engine callbacks walk a copy of it.
 * FixedUpdate calls every entry on each fixed step and does not use the interval.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.evvidor.runtime {
	/// <summary>
	/// Ticks the registered IRuntime objects from the engine's Update, FixedUpdate and OnGUI,
	/// higher priority first, each every interval frames.
	/// </summary>
	public class Runtime : MonoBehaviour {
		private class Entry {
			public IRuntime runtime;
			public int priority;
			public int interval;
		}

		private static Runtime _instance;
		private readonly List<Entry> _entries = new List<Entry>();

		public static Runtime instance {
			get {
				if (_instance == null) {
					// With no instance yet, the getter builds a new GameObject named Runtime and
					// adds this component to it.
					_instance = new GameObject("Runtime").AddComponent<Runtime>();
				}
				return _instance;
			}
			set {
				// Assigning a different instance destroys the old one's GameObject, so only one
				// keeps ticking.
				if (_instance != null && _instance != value) {
					Destroy(_instance.gameObject);
				}
				_instance = value;
			}
		}

		public void registerRuntime(IRuntime obj, int priority, int interval) {
			// A second registration of the same object is ignored, so its first priority and
			// interval stay.
			if (obj == null || _entries.Exists(e => e.runtime == obj)) {
				return;
			}
			// The interval is clamped to at least 1, so the frame modulo never divides by zero.
			Entry entry = new Entry { runtime = obj, priority = priority, interval = Mathf.Max(1, interval) };
			// The entry goes before the first entry with a lower priority, so equal priorities
			// keep registration order: with [5, 3], adding 3 finds no lower one (-1) and appends,
			// giving [5, 3, 3].
			int index = _entries.FindIndex(e => e.priority < priority);
			_entries.Insert(index < 0 ? _entries.Count : index, entry);
		}

		public void unregisterRuntime(IRuntime obj) {
			_entries.RemoveAll(e => e.runtime == obj);
		}

		private void Update() {
			// The copy lets an update register or unregister entries during the loop; an entry
			// removed mid-loop still runs this frame.
			foreach (Entry entry in _entries.ToArray()) {
				if (Time.frameCount % entry.interval == 0) {
					entry.runtime.update();
				}
			}
		}

		private void FixedUpdate() {
			foreach (Entry entry in _entries.ToArray()) {
				entry.runtime.fixedUpdate();
			}
		}

		private void OnGUI() {
			foreach (Entry entry in _entries.ToArray()) {
				if (Time.frameCount % entry.interval == 0) {
					entry.runtime.onGUI();
				}
			}
		}
	}
}
