/*
 * A display container with sprite-style fields whose drag methods and child construction have
 * empty bodies, so calling them changes nothing.
 */
using UnityEngine;

namespace flash
{
    namespace display
    {


        public class FSprite : DisplayObjectContainer
        {



            /// <summary>
            /// buttonMode and the plain fields below are storage that no code here reads.
            /// </summary>
            public bool buttonMode;
            public FSprite()
            {
                constructChildren();
            }

            public void startDrag(bool param1 = false, flash.geom.Rectangle param2 = null)
            {

            }

            public void stopDrag()
            {
            }

            public void startTouchDrag(int param1, bool param2 = false, flash.geom.Rectangle param3 = null)
            {
            }

            public void stopTouchDrag(int param1)
            {

            }







            public DisplayObject _dropTarget;
            /// <summary>
            /// Read-only view of _dropTarget; nothing here sets that public field, so it stays null
            /// unless other code assigns it.
            /// </summary>
            public DisplayObject dropTarget
            { get { return _dropTarget; } }

            public FSprite hitArea;
            public bool useHandCursor;
            public flash.media.SoundTransform soundTransform;

            private void constructChildren()
            {
               
            }

        }
    }
}
