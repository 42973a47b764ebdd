/*
 * Builds the cosine and sine tables in batches across action updates. On finish it hands itself to
 * the Snowfall's handlerSnowfallInit, which can read the tables through cos and sin. Both getters
 * return null until onActionStart has run.
 */
using com.evvidor.actions;

namespace com.evvidor.bigfarm.snowfall
{
    /// <summary>
    /// Fills 73 cosine and sine entries at 5-degree steps, covering 0 to 360 degrees, spread over
    /// frames.
    /// </summary>
    public class ActionSnowfallInit : com.evvidor.actions.Action
    {
        private UnityEngine.Vector<double> _cos;
        private UnityEngine.Vector<double> _sin;
        private uint _counter;
        private uint _countTotal;
        private Snowfall _snowfall;

        public ActionSnowfallInit(Snowfall snowfall)
        {
            _snowfall = snowfall;
        }

        public UnityEngine.Vector<double> cos
        {
            get { return _cos; }
        }

        public UnityEngine.Vector<double> sin
        {
            get { return _sin; }
        }

        public override void onActionStart()
        {
            _counter = 0;
            _countTotal = 73;
            _cos = new UnityEngine.Vector<double>((int)_countTotal, false);
            _sin = new UnityEngine.Vector<double>((int)_countTotal, false);
        }

        public override void onActionUpdate()
        {
            // At most 10 entries per update, so the tables are complete after 8 updates.
            int limit = (int)_counter + 10;
            // Clamps the last batch: at counter 70 the limit 80 becomes 73, so entries 70 to 72
            // are written.
            limit = limit <= (int)_countTotal ? limit : (int)_countTotal;
            while (_counter < limit)
            {
                // Degrees are converted with a float pi. Entry 18 is 90 degrees, and entry 72, at
                // 360 degrees, repeats entry 0 up to float rounding.
                double angle = (float)(_counter * 5u) * 3.1415927f / 180f;
                _cos.args[(int)_counter] = UnityEngine.Mathf.Cos((float)angle);
                _sin.args[(int)_counter] = UnityEngine.Mathf.Sin((float)angle);
                _counter++;
            }
            if (_counter >= _countTotal)
            {
                finishAction();
            }
        }

        public override void onActionFinish()
        {
            // The base finish runs before the Snowfall is notified.
            base.onActionFinish();
            _snowfall.handlerSnowfallInit(this);
        }
    }
}
