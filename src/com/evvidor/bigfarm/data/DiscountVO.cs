using EcoFarm.Core;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// A discount from the profile: value percent off item (of itemType) at cost, until endTime
    /// (unix seconds, from the remaining time given at load).
    /// </summary>
    public class DiscountVO
    {
        public string id;
        public string itemType;
        public string item;
        public int cost;
        public int value;
        public int personalDuration;
        public double endTime;

        public DiscountVO(string id, string itemType, string item, int cost, int value, int remainingTime)
        {
            this.id = id;
            this.itemType = itemType;
            this.item = item;
            this.cost = cost;
            this.value = value;
            this.personalDuration = remainingTime;
            this.endTime = Singleton<TimeManager>.Instance.UnixTime + remainingTime;
        }

        /// <summary>
        /// Whole seconds left, 0 once over.
        /// </summary>
        public int timeLeft
        {
            get
            {
                double left = endTime - Singleton<TimeManager>.Instance.UnixTime;
                return left > 0 ? (int)left : 0;
            }
        }
    }
}
