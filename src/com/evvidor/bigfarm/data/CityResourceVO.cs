namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// One city resource of the player (population, electricity, commerce, government, ecology,
    /// beauty): what the objects on the field produce (positive modifiers) and consume (negative
    /// ones).
    /// </summary>
    public class CityResourceVO
    {
        public int produce;
        public int consume;

        public CityResourceVO()
        {
        }

        public int total
        {
            get { return produce - consume; }
        }

        /// <summary>
        /// Adds value (positive to produce, negative to consume); reverse takes the same value
        /// back out.
        /// </summary>
        public void addValue(int value, bool reverse)
        {
            int sign = reverse ? -1 : 1;
            if (value > 0)
                produce += sign * value;
            else
                consume -= sign * value;
        }
    }
}
