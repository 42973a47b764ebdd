/*
 * Base class for one mission requirement. parseFromXML fills its id, type, needed count, task text
 * and skip cost, and subclasses override the virtual hooks for icons, help, asking and the mission
 * lifecycle. Progress is read through cntCompleted, and isFulfilled compares it with cntNeeded
 * unless the requirement was skipped. onRegister and onUnregister are expected to alternate;
 * calling either one twice only logs an error and still sets the flag. Skipping spends money and
 * reports to MissionManager.
 */
using System;
using System.Xml;

namespace com.evvidor.bigfarm.missions
{
    public class MissionRequirement
    {
        public static string ENDING_BY_ID = "ById";
        public static string ENDING_BY_SG = "BySG";
        public static string ENDING_BY_IDS = "ByIds";

        public string reqType;
        public string reqId;
        /// <summary>
        /// Defaults to 1 when the XML has no cnt attribute.
        /// </summary>
        public int _cntNeeded = 1;
        public uint cnt;
        public uint cntGlobal;
        public uint delta;
        public bool skipped;
        public uint skipCost;
        private string _task;
        private bool _registered;
        public Mission mission;
        private bool _isStart;
        public bool displayedStatus;
        protected bool _obligatory;
        public bool promo;
        public bool missionComplete;

        public MissionRequirement()
        {
            missionComplete = false;
            promo = false;
            _obligatory = false;
        }

        public bool obligatory
        {
            get
            {
                return _obligatory;
            }
        }

        public virtual void onRegister() 
        {
            if (_registered)
            {
                UnityEngine.Debug.LogError("Requirement already registerd");
            }

            _registered = true;
        }

        public virtual void onUnregister() 
        {
            if (!_registered)
            {
                UnityEngine.Debug.LogError("Requirement not registerd");
            }

            _registered = false;
        }

        public bool isStart
        {
            get
            {
                return this._isStart;
            }
        }

        public string task
        {
            get
            {
                double localMissionStartTime;

                if (mission == null)
                {
                    localMissionStartTime = 0;
                }
                else
                {
                    localMissionStartTime = mission.startTime;
                }

                int pos;

                // Each "{a , b , c}" group is replaced by one option, picked by the mission start
                // time modulo the option count. With start time 7 and three options, index 1 gives
                // "b", and a null mission gives the first option. The result is written back to
                // _task, so later reads return the resolved text.
                while ((pos = this._task.IndexOf("{")) >= 0)
                {
                    int pos2 = this._task.IndexOf("}", pos);
                    // A "{" without a closing "}" stops the substitution and leaves the rest of
                    // the text unchanged.
                    if (pos2 < 0)
                    {
                        _task = this._task.Substring(0);
                        break;
                    }
                    string str = this._task.Substring(pos + 1, pos2 - pos - 1);
                    // Options are separated by " , " with the spaces, so a plain comma inside the
                    // braces does not split them.
                    UnityEngine.Array texts = UnityEngine.Array.Split(str, " , ");
                    int mtype = (int)(UnityEngine.Mathf.Abs(UnityEngine.Mathf.Floor(((float)localMissionStartTime % (float)texts.length))));
                    str = (string)texts.args[mtype];
                    this._task = this._task.Substring(0, pos) + str + this._task.Substring(pos2 + 1);
                }

                return this._task;
            }

            set
            {
                _task = value;
            }
        }

        public UInt32 cntCompleted
        {
            get
            {
                // Start requirements always count the local cnt; otherwise mission must be set,
                // because its type is read here.
                if (_isStart)
                {
                    return cnt;
                }

                // For mission type 3 the global counter is used instead of the player's own count.
                return (mission.mission_type == 3) ? cntGlobal : cnt;
            }
        }

        public int cntNeeded
        {
            get
            {
                return _cntNeeded;
            }
        }

        public virtual bool isFulfilled()
        {
            // A skipped requirement counts as fulfilled whatever its counters say.
            return skipped || (cntCompleted >= cntNeeded);
        }

        public string getProgressString()
        {
            if (mission != null && mission.mission_type == 3)
            {
                // Type 3 missions show a floored percentage, so 45 of 60 gives "75%"; others show
                // "45/60".
                return UnityEngine.Mathf.Floor((float)cntCompleted / cntNeeded * 100).ToString() + "%";
            }

            return (cntCompleted + "/" + cntNeeded).ToString();
        }

        public virtual bool checkCanFinish()
        {
            return true;
        }

        public virtual MissionRequirement parseFromXML(XmlNode node)
        {
            // The id and type attributes are required here; a missing one fails when its value is
            // read.
            reqId = node.Attributes["id"].Value;

            reqType = node.Attributes["type"].Value;

            // An id beginning with "s" marks a start requirement, which changes how cntCompleted
            // is read.
            _isStart = (reqId.Substring(0, 1) == "s");

            if (node.Attributes["cnt"] != null)
            {
                _cntNeeded = int.Parse(node.Attributes["cnt"].Value);

                // A cnt of zero or less is only logged and is kept as parsed.
                if (_cntNeeded <= 0)
                {
                    UnityEngine.Debug.LogError("Wrong cnt in requirement");
                }
            }

            // The promo flag is set whenever the value attribute contains "enchanters".
            if (node.Attributes["value"] != null && node.Attributes["value"].Value.Contains("enchanters"))
            {
                promo = true;
            }

            if (node.Attributes["task"] != null)
            {
                task = node.Attributes["task"].Value;
            }
            else
            {
                this.task = BigFarmTexts.TXT_EMPTY_STRING;
            }

            if (node.Attributes["skipCost"] != null)
            {
                skipCost = uint.Parse(node.Attributes["skipCost"].Value);
            }

            return this;
        }

        public virtual string getItemForIcon()
        {
            return null;
        }

        public bool canAsk()
        {
            // True only in subclasses that override itemForAsk to return an item.
            return itemForAsk != null;
        }

        public virtual string itemForAsk
        {
            get
            {
                return null;
            }
        }

        public virtual bool canShowHelp()
        {
            return false;
        }

        public virtual void showHelp() { }

        public virtual bool showHelpReminder()
        {
            return false;
        }

        public bool canSkip()
        {
            return skipCost != 0;
        }

        public void skip()
        {
            // A zero cost is only logged, and execution continues.
            if (skipCost <= 0)
            {
                UnityEngine.Debug.LogError("Cannot skip requirement with no cost");
            }

            uint money = (uint)GameController.instance.getResourceValue("item_money");

            // If the player has too little money, the bank window opens and nothing is deducted;
            // otherwise the money is taken first and the skip is then reported to MissionManager.
            if (money < skipCost)
            {
                com.evvidor.bigfarm.gui.BigFarmGUI.instance.openBankWindow(true, "item_money", false);
            }
            else
            {
                GameController.instance.modifyResourceValue("item_money", -(int)skipCost);

                MissionManager.instance.onRequirementSkip(this);
            }
        }

        public virtual void onMissionStarted()
        {
        }

        public virtual void onMissionContinue()
        {
        }

        public virtual void onMissionFinished()
        {
            // Subclasses that override this need to call the base method to keep missionComplete
            // set.
            this.missionComplete = true;
        }
    }
}
