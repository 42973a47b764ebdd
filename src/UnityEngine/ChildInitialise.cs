namespace UnityEngine {
	/// <summary> Initialises a child with a parent reference before Awake()</summary>
	public delegate void ChildInitialise();
}
