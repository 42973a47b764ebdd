namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// A bonus code the player came with (profile bonus_link), taken once after load.
    /// </summary>
    public class BonusLinkVO
    {
        public string bonusId;

        public BonusLinkVO(string bonusId)
        {
            this.bonusId = bonusId;
        }
    }
}
