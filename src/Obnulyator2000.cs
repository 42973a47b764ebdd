/*
 * KillInstance resets global game state. It clears the viewer id and session id, stops the
 * coroutines on the runtime and action-manager instances, and nulls the static instance fields of
 * the GUI, network, library, data and manager singletons.
 */
using UnityEngine;

public class Obnulyator2000 : MonoBehaviour
{
    public static void KillInstance()
    {
        Debug.Log("Obnulyator2000.KillInstance()");
        com.evvidor.bigfarm.network.BigFarmNetwork.VIEWER_ID = string.Empty;
        //Выключаем корутины
        com.evvidor.runtime.Runtime.instance.StopAllCoroutines();
        //Обнуляем бульки
        com.evvidor.runtime.Runtime.instance = null;
        com.evvidor.bigfarm.gui.BigFarmGUI.instance = null;
        com.evvidor.bigfarm.transport.TransportManager.Kill();
        com.evvidor.transitions.TweenManager.instance = null;
        com.evvidor.social.SocialManager.instance = null;
        com.evvidor.particles.ParticlePool.instance = null;
        com.evvidor.bigfarm.missions.MissionManager.instance = null;
        com.evvidor.bigfarm.TutorialManager.instance = null;
        com.evvidor.bigfarm.network.BigFarmNetwork.instance = null;
        com.evvidor.bigfarm.network.BigFarmNetwork.SESSION_ID = null;
        com.evvidor.bigfarm.library.Library.instance = null;
        com.evvidor.bigfarm.GrowManager.instance = null;
        com.evvidor.bigfarm.GameController.instance = null;
        com.evvidor.bigfarm.effects.BigFarmEffects.instance = null;
        com.evvidor.bigfarm.data.RandomGenerator.instance = null;
        com.evvidor.bigfarm.data.PlayerList.instance = null;
        com.evvidor.bigfarm.BigFarmDispatcher.instance = null;
        com.evvidor.bigfarm.BigFarm.instance = null;
        com.evvidor.assets.AssetsManager.instance = null;
        com.evvidor.achievements.AchievementManager.instance = null;
        // TimeManager is shut down through its own Kill call instead of having a reference nulled.
        EcoFarm.Core.Singleton<EcoFarm.Core.TimeManager>.Instance.Kill();
        //Объекты юнити
        com.evvidor.actions.ActionManager.instance.StopAllCoroutines();
        // Its coroutines are stopped first because once instance is null, the object can no longer
        // be reached through it to stop them.
        com.evvidor.actions.ActionManager.instance = null;
    }
}
