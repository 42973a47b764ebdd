/*
 * Classifies a mission by the last two characters of its id: "_a" to "_d" each map to their own
 * random type, and anything else is Normal.
 */
namespace EcoFarm.Missions
{
    public class MissionParser
    {
        public static MissionRandomType ParseRandomType(string missionId)
        {
            // Ids shorter than two characters make Substring throw. The match is case-sensitive,
            // e.g. "m12_b" → SuffixB, while "m12_B" and "m12_e" → Normal.
            string suffix = missionId.Substring(missionId.Length - 2);

            switch (suffix)
            {
                case "_a": return MissionRandomType.SuffixA;
                case "_b": return MissionRandomType.SuffixB;
                case "_c": return MissionRandomType.SuffixC;
                case "_d": return MissionRandomType.SuffixD;
                default:
                    return MissionRandomType.Normal;
            }
        }
    }
}
