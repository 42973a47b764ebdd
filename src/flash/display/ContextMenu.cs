namespace flash.display
{
	/// <summary>
	/// The menu an interactive object may carry (InteractiveObject.contextMenu); the game shows none,
	/// so it holds no items.
	/// </summary>
	public class ContextMenu
	{
	}
}
