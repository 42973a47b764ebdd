/*
 * Tracks one achievement's progress through ranks, each rank ending at its maxValue. Ranks are
 * added with addRank and kept sorted by maxValue. updateTotal and updateDelta clamp the new value
 * to the current rank's range and dispatch a progress event, then one rank-received event for each
 * threshold crossed. setLoadedValue restores a saved value and rank without events.
 */
using flash.events;
using UnityEngine;

namespace com.evvidor.achievements
{
    public class Achievement : EventDispatcher
    {
        private string _id;
        private int _order;
        private string _task;
        private Array _ranks;
        /// <summary>
        /// Number of ranks completed, from 0 to totalRanks; it equals totalRanks once the
        /// achievement is finished.
        /// </summary>
        private int _currentRank;
        private int _currentValue;

        public Achievement() : base(null)
        {
            this._id = null;
            this._order = 0;
            this._task = null;
            this._ranks = new Array();
            this._currentRank = 0;
            this._currentValue = 0;
            return;
        }

        public void addRank(string name, string iconUrl, int maxValue, string todo, string reward, string rewardItems)
        {
            AchievementRank loc1 = new AchievementRank();
            loc1.name = name;
            loc1.iconUrl = iconUrl;
            loc1.maxValue = maxValue;
            loc1.todo = todo;
            loc1.reward = reward;
            loc1.setRewardItems(rewardItems);
            this._ranks.push(loc1);
            // Re-sorted by maxValue after every add; the rank lookups below index _ranks by
            // position and rely on this order.
            this._ranks = this._ranks.sortOn("maxValue", 16);
        }

        private void recalculateRank(int total)
        {
            // Clamps the total between the current rank's start and the last rank's maxValue: with
            // ranks 10, 50 and 100 at rank 2, a total of 20 becomes 50 and 200 becomes 100. The
            // value is stored before the progress event fires, and the rank events follow it.
            int loc1 = total;
            loc1 = Mathf.Max(this.getRankMinimumValue(this.currentRank), loc1);
            loc1 = Mathf.Min(this.getRankMaximumValue(this.totalRanks), loc1);
            if (loc1 != this.currentValue)
            {
                AchievementEvent loc2 = new AchievementEvent(AchievementEvent.ACHIEVEMENT_PROGRESS, false, false);
                loc2.achievement = this;
                loc2.oldValue = this.currentValue;
                loc2.newValue = loc1;
                this._currentValue = loc1;
                this.dispatchEvent(loc2);
                // One event per threshold crossed. From rank 0, a value of 60 passes 10 and 50 and
                // stops at 100, giving two rank events and rank 2. At the last rank, the second
                // test ends the loop.
                while (loc1 >= this.getRankMaximumValue(this.currentRank) && this.currentRank < this.totalRanks)
                {
                    loc2 = new AchievementEvent(AchievementEvent.ACHIEVEMENT_RANK_RECEIVED, false, false);
                    loc2.achievement = this;
                    loc2.oldRank = this.currentRank;
                    _currentRank++;
                    loc2.newRank = this.currentRank;
                    this.dispatchEvent(loc2);
                }
            }
            return;
        }

        public void updateTotal(int total)
        {
            // Finished achievements ignore updates. With no ranks, currentRank 0 equals totalRanks
            // 0, so nothing runs and the empty list is never indexed.
            if (this.currentRank >= this.totalRanks)
            {
                return;
            }
            this.recalculateRank(total);
            return;
        }

        public void updateDelta(int delta)
        {
            this.updateTotal(this.currentValue + delta);
            return;
        }

        public int getRankMinimumValue(int rank)
        {
            // Rank n starts where rank n-1 ends. Rank 0 starts at 0, and ranks past the end use
            // the last threshold.
            if (rank == 0)
            {
                return 0;
            }
            if (rank <= this.totalRanks)
            {
                return (this._ranks.args[rank - 1] as AchievementRank).maxValue;
            }
            return (this._ranks.args[this.totalRanks - 1] as AchievementRank).maxValue;
        }

        public int getRankMaximumValue(int rank)
        {
            // Ranks at or past the end report the last rank's maxValue, so the clamp and the rank
            // loop never index past the list.
            if (rank < this.totalRanks)
            {
                return (this._ranks.args[rank] as AchievementRank).maxValue;
            }
            return (this._ranks.args[this.totalRanks - 1] as AchievementRank).maxValue;
        }

        public void setLoadedValue(int value)
        {
            // Sets the value without clamping or events. The rank becomes one past the highest
            // rank whose maxValue the value reaches, so 55 with 10, 50 and 100 gives rank 2. If no
            // threshold is reached, the rank is left as it was.
            this._currentValue = value;
            var ranksCount = totalRanks;
            for (int i = 0; i < ranksCount; ++i)
			{
                if (_currentValue >= getRankMaximumValue(i))
                {
                    _currentRank = i + 1;
                }
            }
            return;
        }

        public int currentValue
        {
            get { return this._currentValue; }
        }

        public int totalRanks
        {
            get { return (int)this._ranks.length; }
        }

        public int currentRank
        {
            get { return this._currentRank; }
        }

        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public int order
        {
            get { return this._order; }
            set { this._order = value; }
        }

        public string task
        {
            get { return this._task; }
            set { this._task = value; }
        }

        public AchievementRank getRank(int rank)
        {
            // rank is an index into the sorted list, so 0 is the first rank; there is no range
            // check.
            return this._ranks.args[rank] as AchievementRank;
        }

        public override string toString()
        {
            return "[Achievement " + this._id + " ,  " + this._task + "]";
        }

    }
}
