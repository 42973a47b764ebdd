/*
 * Utils3D has no working logic: projectVector and pointTowards return null and projectVectors
 * leaves its lists untouched; only projectVectors is static, so the other two need an instance.
 */
using flash.geom;
using System.Collections.Generic;

namespace flash.geom
{
	public class Utils3D
	{
		public Utils3D() {}

		public Vector3D projectVector(Matrix3D param1, Vector3D param2)
        {
            Vector3D result = null;
            return result;
        }

		public static void projectVectors(Matrix3D param1, List<double> param2, List<double> param3, List<double> param4 )
        {

        }

		public Matrix3D pointTowards(double param1 , Matrix3D param2 , Vector3D param3 , Vector3D param4 , Vector3D param5 )
        {
            Matrix3D result = null;
            return result;
        }
	}
}
