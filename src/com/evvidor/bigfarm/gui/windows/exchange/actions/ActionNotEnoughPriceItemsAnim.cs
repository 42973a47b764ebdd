/*
 * Shakes a sprite left and right for a fixed number of updates, then snaps it back to its starting
 * x.
 */
using System;
using com.evvidor.actions;

namespace com.evvidor.bigfarm.gui.windows.exchange.actions
{
    public class ActionNotEnoughPriceItemsAnim : com.evvidor.actions.Action
    {
        private static int OFFSET_X = 4;
        private static int NUM_OF_MOVES = 6;
        private static int DELAY = 10;

        private flash.display.FSprite _sprite;
        private int _originX;
        private int _multiplier;
        private int _delayCounter;
        private Double _velocity;

        public ActionNotEnoughPriceItemsAnim( flash.display.FSprite itemSprite )
        {
            this._sprite = itemSprite;
            this._originX = (int)this._sprite.x;
            this._multiplier = -1;
            this._delayCounter = DELAY;
        }

        override public void onActionStart()
        {
            // Distance 4*2*(6-1) = 40, so velocity is 40/10 = 4 px per update.
            int distance = OFFSET_X * 2 * (NUM_OF_MOVES - 1);
            _velocity = (int)distance / DELAY;
        }

        override public void onActionUpdate()
        {
            this._sprite.x += _velocity * _multiplier;
            // The direction reverses at the edges. Starting at the origin, the sprite moves left
            // by 4 to reach origin-4, then turns right until origin+4, and so on.
            this._multiplier = this._sprite.x <= this._originX - OFFSET_X ? 1 : this._sprite.x >= this._originX + OFFSET_X ? -1 : this._multiplier;

            // Ends after DELAY updates, which is 10 steps.
            if (--this._delayCounter <= 0)
            {
                finishAction();
            }
        }

        override public void onActionFinish()
        {
            // Restores the original x and drops the sprite reference when the action ends.
            this._sprite.x = this._originX;
            this._sprite = null;
        }


    }
}
