using flash.events;


namespace com.evvidor.runtime {
	/** An object running during the game */
	public interface IRuntime {
		/// <summary>
		/// The event argument defaults to null, so callers may invoke these without an event.
		/// </summary>
		void update(FEvent e = null);
		void fixedUpdate(FEvent e = null);
		void onGUI(FEvent e = null);
	}
}
