namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// An extra bonus a field object carries besides its own output (the beauty bonus).
    /// </summary>
    public class AdditionalBonusVO
    {
        public const int TYPE_BONUS_FOR_BEAUTY = 1;

        public const int STATE_BONUS_NONE = 0;
        public const int STATE_BONUS_READY_FOR_COLLECT = 1;

        public int type;

        public AdditionalBonusVO(int type)
        {
            this.type = type;
        }
    }
}
