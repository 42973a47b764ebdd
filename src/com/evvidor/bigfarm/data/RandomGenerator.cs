namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// The position in the random sequence shared with the server (profile random_idx).
    /// </summary>
    public class RandomGenerator
    {
        private static RandomGenerator _instance;

        public int currentIndex;

        public RandomGenerator()
        {
        }

        /// <summary>
        /// Created on first use; set to null to start over.
        /// </summary>
        public static RandomGenerator instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RandomGenerator();
                return _instance;
            }
            set { _instance = value; }
        }
    }
}
