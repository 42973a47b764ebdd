/*
 * Shows one collection element's icon in a tray. The icon is drawn at full colour when the player
 * holds the element and as a dark translucent tint when the count is zero or less. Initialize
 * loads the icon and cancels any blinking. StartBlinking runs a coroutine that switches between
 * the two colours ten times and then restores full colour.
 */
using com.evvidor.bigfarm.library;
using UnityEngine;
using System.Collections;

namespace EcoFarm
{	
	public class CollectionTrayElement : MonoBehaviour
	{
		[SerializeField]
		private AssetIcon _icon;

	    private bool _blinking;
        private int _cntBlinks;
        
	    private string _id = string.Empty;

		private readonly Color _colorVisible = new Color(1, 1, 1, 1);
		private readonly Color _colorHidden = new Color(0, 0, 0, 0.3f);

		public void Initialize(LibraryItem item, int cnt)
		{
			if (item == null) return;
			_icon.Load(item);
		    _id = item.id;

		    StopBlinking();

		    // StopBlinking just above has already set the visible colour, so this line only
		    // matters when cnt is zero or negative.
		    _icon.Color = cnt <= 0 ? _colorHidden : _colorVisible;
		}

        public string Id
        {
            get { return _id; }
        }

        public void StartBlinking()
        {
            _cntBlinks = 0;
            _blinking = true;
            StopAllCoroutines();

            // Unity cannot run a coroutine on an inactive object, so nothing blinks in that case,
            // even though _blinking is left true.
            if(isActiveAndEnabled)
                StartCoroutine(Blinking());
        }

        private void StopBlinking()
        {
            _blinking = false;
            StopAllCoroutines();
            _icon.Color = _colorVisible;
        }

        private IEnumerator Blinking()
        {
            bool even = false;

            while (_blinking)
            {
                _icon.Color = even ? _colorVisible : _colorHidden;

                // Hidden phases get shorter and visible phases get longer. Step 0 is hidden with a
                // delay of 1 - 0 = 1, giving 0.3s. Step 1 is visible with a delay of 0.1, giving
                // 0.12s. Step 8 is hidden at 0.14s. Step 9 is visible at 0.28s.
                float progress = _cntBlinks/10f;
                float delay = even ? progress : 1 - progress;
                yield return new WaitForSeconds(0.1f + 0.2f*delay);

                even = !even;

                // The tenth step calls StopBlinking, which clears _blinking, stops this coroutine
                // and leaves the icon fully visible.
                if (++_cntBlinks >= 10) StopBlinking();
            }
        }
		
	}
}
