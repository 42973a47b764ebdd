namespace com.evvidor.bigfarm
{
    /// <summary>
    /// Fixed ids and places of the field: the city park's objects and its blocked area (cells).
    /// </summary>
    public class BigFarmConst
    {
        public const uint CITY_PARK_OBJECT_FIRST = 900001;
        public const uint CITY_PARK_OBJECT_LAST = 900016;
        public const string TAG_BLOCKED = "blocked";
        public const int CITY_PARK_BLOCK_X = -40;
        public const int CITY_PARK_BLOCK_Y = 48;
        public const int CITY_PARK_BLOCK_WIDTH = 16;
        public const int CITY_PARK_BLOCK_HEIGHT = 16;

        public BigFarmConst()
        {
        }
    }
}
