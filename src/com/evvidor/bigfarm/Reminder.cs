/*
 * When REMINDER_ENABLED is set before construction, a repeating Timer fires every TIMER_STEP
 * milliseconds and counts ticks in _time. A tutorial arrow, a game mode other than ready-to-work,
 * or any open window sets the count back to zero. Past TIME_REMIND ticks, each tick picks one of
 * three targets at random until a reminder resets the count. The send target does nothing, so the
 * next tick simply draws again. Exceptions inside a tick are reported through trackEvent and do
 * not escape the timer handler.
 */
using System;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using flash.events;
using flash.utils;

namespace com.evvidor.bigfarm
{
	using static EcoFarm.Game.Facade;
	using TransportManager = com.evvidor.bigfarm.transport.TransportManager;
    public class Reminder
    {
        private int _time = 0;
        private Timer _timer;
        /// <summary>
        /// Requirements already reminded about; each one is shown at most once for the life of this
        /// instance.
        /// </summary>
        private UnityEngine.Vector<MissionRequirement> _shownReqs;
        /// <summary>
        /// When false, the constructor returns early and leaves the timer and the shown-requirement
        /// list null.
        /// </summary>
        public static bool REMINDER_ENABLED = false;
        public static int TIMER_STEP = 1000;
        /// <summary>
        /// The comparison is strict, so with the defaults the first reminder comes on tick 321,
        /// about 321 seconds of idle play.
        /// </summary>
        public static int TIME_REMIND = 320;
        public const int REMIND_MISSION = 0;
        public const int REMIND_VEHICLE = 1;
        public const int REMIND_VEHICLE_SEND = 2;

        public Reminder()
        {
            if (!REMINDER_ENABLED)
            {
                return;
            }
            _shownReqs = new UnityEngine.Vector<MissionRequirement>(new MissionRequirement[0]);
            _time = 0;
            // A repeat count of 0 makes the flash Timer fire indefinitely until it is stopped.
            _timer = new Timer(TIMER_STEP, 0);
            _timer.addEventListener(TimerEvent.TIMER, new EventDispatcher.Listen(timerStepHandler), false, 0, false);
            _timer.start();
        }

        private void timerStepHandler(FEvent fevent)
        {
            try
            {
                _time++;
                if (BigFarmGUI.instance.blockedByTutorialArrow() || GameController.instance.gameMode != GameController.MODE_READY_TO_WORK || WindowsManager.IsAnyWindowOpened())
                {
                    reset();
                }
                else if (_time > TIME_REMIND)
                {
                    switch (getRandomRemindTarget())
                    {
                        case REMIND_MISSION:
                            remindMission();
                            break;
                        case REMIND_VEHICLE:
                            remindVehicle();
                            break;
                        case REMIND_VEHICLE_SEND:
                            remindVehicleSend();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                com.evvidor.utils.Debug.instance.trackEvent("catch", err.ToString(), "reminder", 1);
            }
        }

        public void reset()
        {
            _time = 0;
        }

        /// <summary>
        /// The getter always reports false and the setter discards its value.
        /// </summary>
        public bool pause
        {
            get { return false; }
            set { }
        }

        private void remindMission()
        {
            if (MissionManager.instance.missionStarted.length == 0)
            {
                return;
            }
            // Started missions are scanned in order, and tutorial ones are skipped. The first
            // requirement that is unfulfilled, not yet shown, and whose showHelpReminder returns
            // true is recorded and resets the count. If none qualifies, the count stays past the
            // threshold and another target is drawn on the next tick.
            for (int i = 0; i < MissionManager.instance.missionStarted.length; i++)
            {
                Mission mission = MissionManager.instance.missionStarted.args[i];
                if (mission.tutorial)
                {
                    continue;
                }
                for (int j = 0; j < mission.finishRequirements.length; j++)
                {
                    MissionRequirement requirement = mission.finishRequirements.args[j];
                    if (_shownReqs.indexOf(requirement, 0) > -1)
                    {
                        continue;
                    }
                    if (!requirement.isFulfilled() && requirement.showHelpReminder())
                    {
                        _shownReqs.push(new MissionRequirement[] { requirement });
                        reset();
                        return;
                    }
                }
            }
        }

        private void remindVehicle()
        {
            VehicleVO vehicle = null;
            UnityEngine.Vector<VehicleVO> vehicles = TransportManager.instance.getVehiclesWithReward();
            // Vehicles with a reward take priority. Only when there are none does it fall back to
            // vehicles waiting for actions, and the first vehicle in the list gets the arrow.
            if (vehicles == null || vehicles.length == 0)
            {
                vehicles = TransportManager.instance.getVehiclesWaitingForActions();
            }
            if (vehicles == null || vehicles.length == 0)
            {
                reset();
                return;
            }
            vehicle = vehicles.args[0];
            BigFarmSounds.instance.playFaFa();
            BigFarmGUI.instance.showHelpArrowOnVehicle(null, vehicle, false, 0f);
            reset();
        }

        private void remindVehicleSend()
        {
        }

        private int getRandomRemindTarget()
        {
            // Unity's Random.value can return exactly 1.0, which yields 3; that falls to the
            // default case and does not reset the count.
            return (int)UnityEngine.Mathf.Floor(UnityEngine.Random.value * 3f);
        }
    }
}
