/*
 * Groups missions that share one MissionRandomType in a linked list. Register appends without
 * checking for duplicates, Unregister removes the first matching entry, and Kill empties the
 * group. Missions exposes the live list rather than a copy, so changing the group while
 * enumerating it throws.
 */
namespace EcoFarm.Missions
{
    using System.Collections.Generic;
    using com.evvidor.bigfarm.missions;

    public class RandomMissionsGroup
    {
        private ICollection<Mission> _missions;

        public MissionRandomType RandomType { get; private set; }

        public IEnumerable<Mission> Missions
        {
            get { return _missions; }
        }

        public RandomMissionsGroup(MissionRandomType randomType)
        {
            RandomType = randomType;
            _missions = new LinkedList<Mission>();
        }

        public void RegisterMission(Mission mission)
        {
            _missions.Add(mission);
        }

        public void UnregisterMission(Mission mission)
        {
            _missions.Remove(mission);
        }

        public void Kill()
        {
            _missions.Clear();
        }
    }
}
