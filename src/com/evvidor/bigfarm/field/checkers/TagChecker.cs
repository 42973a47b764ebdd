/*
 * Base class for placement rules tied to a tag. preCheck can veto any placement, isObjectIn says
 * whether an object falls under the rule, and ignoreOthers stops further rules from being checked.
 * The default rule accepts everything in preCheck and matches nothing. The overlay sprite is
 * created on first access. At that point it takes the next color from a palette shared by all
 * instances, then calls the redraw hook.
 */
using flash.display;
using flash.geom;
using System;
using System.Linq;
using UnityEngine;

namespace com.evvidor.bigfarm.field.checkers
{
    public class TagChecker 
    {
        private string _tag;
        private uint _color;
        private FSprite _sprite;
        
        public TagChecker(string tag)
        {
            _tag = tag;
        }


        /// <summary>
        /// Shared by every checker. The third checker to create its sprite takes palette index 2,
        /// and the tenth wraps round to index 0.
        /// </summary>
        public static int nextcolor = 0;
        public static  UnityEngine.Array colors = new UnityEngine.Array(new object[]
            {0x4D4D4D,0x5DA5DA,0xFAA43A,0x60BD68,0xF17CB0,0xb2912F,0xB276B2,0xDECF3F,0xF15854});


        public virtual bool preCheck(GameFieldObject gameFieldObject)
        {
            return true;
        }
        
        public virtual bool isObjectIn(GameFieldObject gameFieldObject)
        {
            return false;
        }

		public string tag 
        {
            get => _tag;
        }
        
        /// <summary>
        /// Stays 0 until sprite has been read once.
        /// </summary>
        public uint color 
        {
			get => _color;
		}
		
		public FSprite sprite
        {
            get
            {
                if(_sprite == null)
                {
                    
                    _color = uint.Parse(colors.args.ToArray()[nextcolor++ % colors.length].ToString());
                    
                    _sprite = new FSprite();
                    redraw();
                }
                return _sprite ;
            }
        }

        public virtual void redraw()
        {
            
        }

        public virtual bool ignoreOthers()
        {
            return false;
        }
    }
}
