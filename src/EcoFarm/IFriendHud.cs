namespace EcoFarm
{
    /// <summary>
    /// The HUD shown while visiting a friend's farm.
    /// </summary>
    public interface IFriendHud
    {
        FriendActionsIconsPanel FriendActionsIconsPanel { get; }

        void Show();

        void Hide();
    }
}
