/*
 * Advances the wrapped Snowfall by one update on every action update; starting the action needs no
 * work.
 */
using com.evvidor.actions;

namespace com.evvidor.bigfarm.snowfall
{
    public class ActionSnowfallAnimation : com.evvidor.actions.Action
    {
        private Snowfall _snowfall;

        public ActionSnowfallAnimation(Snowfall snowfall)
        {
            _snowfall = snowfall;
        }

        public override void onActionStart()
        {
        }

        public override void onActionUpdate()
        {
            _snowfall.update();
        }
    }
}
