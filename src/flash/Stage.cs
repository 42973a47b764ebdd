/*
 * The root display container, with a fixed name and fixed sizes: stageWidth and stageHeight report
 * 910 by 650, while width and height report 1280 by 720.
 */
using UnityEngine;

namespace flash
{
    namespace display
    {
        public class Stage : DisplayObjectContainer
        {


            /// <summary>
            /// Only the getter is overridden, so reads give this fixed text regardless of any value
            /// assigned.
            /// </summary>
            public override string name
            {
                get
                {
                    return "Main Flash Stage";
                }
            }

            public int stageWidth
            {
                get
                {
                    return 910;
                }
            }


            public int stageHeight
            {
                get
                {
                    return 650;
                }
            }

            public override double width
            {
                get
                {
                    return 1280;
                }
            }

            public override double height
            {
                get
                {
                    return 720;
                }
            }

            /// <summary>
            /// groundSprite is static, so all Stage instances share one array.
            /// </summary>
            public static UnityEngine.Array groundSprite = new UnityEngine.Array();

            public DisplayObjectContainer notActive = new DisplayObjectContainer();


            public bool needUpdate;
        }
    }
}
