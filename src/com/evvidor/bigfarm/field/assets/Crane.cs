/*
 * Draws a crane from a bottom piece, a stack of middle pieces and a top piece. The middleSections
 * count controls the stack height. Each middle piece sits 48 px above the one before, and the top
 * is moved to stay above the stack.
 */
using System.Runtime.CompilerServices;
using EcoFarm;
using EcoFarm.Core;
using flash.display;
using flash.events;
using flash.geom;
using libs;
using UnityEngine;
using Rectangle = flash.geom.Rectangle;

namespace com.evvidor.bigfarm.field.assets
{
    public class Crane : FSprite
    {
        private SYMB_Crane_Bottom bottom;
        private FSprite middle;
        private SYMB_Crane_Top top;
        
        private int _sections;

        public Crane()
        {
            this.addChild((this.bottom = new SYMB_Crane_Bottom()));
            this.bottom.x = -60;
            this.bottom.y = -56;
            this.addChild((this.middle = new FSprite()));
            this.addChild((this.top = new SYMB_Crane_Top()));
            this.middle.x = -60;
            middle.y = -120;
            this.top.x = -20;
            this.top.y = bottom.y - 43;
            
             // _sections is already 0 here, so the setter returns early. The top keeps y =
             // bottom.y - 43 = -99 instead of -105.
             this.middleSections = 0;
        }
        public int middleSections
        {
            get
            {
                return this._sections;
            }
            // Trims pieces from the end or appends new ones until the count matches. For example,
            // 3 sections puts middle pieces at y 0, -48 and -96, and the top at -105 - 144 = -249.
            set
            {
                if(this._sections == value)
                {
                    return;
                }
                this._sections = (int)value;
                while(this.middle.numChildren > this._sections)
                {
                    this.middle.removeChildAt(this.middle.numChildren - 1);
                }
                while(this.middle.numChildren < this._sections)
                {
                    SYMB_Crane_Middle crane = new SYMB_Crane_Middle();
                    crane.y = -this.middle.numChildren * 48;
                    this.middle.addChild((crane));
                }
                this.top.y = -105 - this.middle.numChildren * 48;
            }
        }
    }
}
