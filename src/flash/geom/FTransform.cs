/*
 * Pairs a DisplayObject with a 2D Matrix that starts as identity (1, 0, 0, 1, 0, 0). The matrix
 * property hands out and stores the instance itself, so changing the returned Matrix changes this
 * transform.
 */
using flash.display;
using flash.events;
using flash.geom;

namespace flash.geom
{
    public class FTransform
    {
        public DisplayObject _displayObject;
        public Matrix _matrix = new Matrix(1, 0, 0, 1, 0, 0);
        public FTransform(DisplayObject displayObject)
        {
            ctor(displayObject);
            this._matrix = new Matrix(1, 0, 0, 1, 0, 0);
        }

        private void ctor(DisplayObject displayObject)
        {
            this._displayObject = displayObject;
        }

        public Matrix matrix
        {
            get
            {
                return this._matrix;
            }
            set
            {
                this._matrix = value;
            }
        }
    }
}
