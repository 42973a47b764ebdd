/*
 * Three string constants naming orientation styles; Matrix3D.decompose and recompose take the
 * eulerAngles value as their default.
 */
using flash.geom;

namespace flash.geom
{
    public class Orientation3D
    {
        public Orientation3D() { }
        static public string EULER_ANGLES = "eulerAngles";

        static public string AXIS_ANGLE = "axisAngle";

        static public string QUATERNION = "quaternion";
    }

}
