namespace UnityEngine {
	/// <summary> Callback without arguments</summary>
	public delegate void VoidCallback();
}
