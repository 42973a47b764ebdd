namespace UnityEngine {
	/// <summary> Callback receiving an object</summary>
	public delegate void ObjectCallback(object obj);
}
