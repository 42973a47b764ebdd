namespace EcoFarm.Missions
{
    /// <summary>
    /// Which variant of a random mission group a mission belongs to (by its "_a".."_d" id ending).
    /// </summary>
    public enum MissionRandomType
    {
        NotRandom,
        Normal,
        SuffixA,
        SuffixB,
        SuffixC,
        SuffixD
    }
}
