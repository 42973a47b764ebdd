/*
 * Holds fieldOfView, projectionCenter and focalLength as independent auto-properties that never
 * update each other; the constructor's ctor call does nothing and toMatrix3D returns null.
 */
using flash.geom;

namespace flash.geom
{
    public class PerspectiveProjection
    {
        public PerspectiveProjection()
        {
            ctor();
        }

        private void ctor() { }

        public double fieldOfView { get; set; }

        public Point projectionCenter { get; set; }

        public double focalLength { get; set;}

        public Matrix3D toMatrix3D()
        {
            Matrix3D result = null;
            return result;
        }
    }

}
