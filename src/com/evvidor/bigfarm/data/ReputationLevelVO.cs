namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// One reputation level: the points needed to reach the next one, and how many friends may be
    /// visited a day.
    /// </summary>
    public class ReputationLevelVO
    {
        public uint pointsForNextLevel;
        public uint canVisit;

        public ReputationLevelVO(uint pointsForNextLevel, uint canVisit)
        {
            this.pointsForNextLevel = pointsForNextLevel;
            this.canVisit = canVisit;
        }
    }
}
