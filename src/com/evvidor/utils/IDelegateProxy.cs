namespace com.evvidor.utils {
	/// <summary>An event holder whose handlers can all be detached at once.</summary>
	public interface IDelegateProxy {
		void RemoveAll();
	}
}
