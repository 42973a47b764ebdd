/*
 * Matrix3D exposes the 3D matrix members but computes nothing: the constructor and ctor ignore
 * their list, append, prepend, identity, transpose and the other void methods have empty bodies,
 * and the value-returning methods give fixed or passed-in results. rawData and position are plain
 * auto-properties that change only when a caller sets them.
 */
using flash.geom;
using System.Collections.Generic;

namespace flash.geom
{
    public class Matrix3D
    {
        public Matrix3D(List<double> v= null) { }

        static public Matrix3D interpolate(Matrix3D thisMat, Matrix3D param2, double param3)
        {
            // Returns the first matrix itself, not a blend, whatever param3 is.
            return thisMat;
        }

        private void ctor(List<double> param1) { }

        public Matrix3D clone()
        {
            // The constructor does not store its argument, so the new instance's rawData stays
            // null instead of receiving this one's list.
            return new Matrix3D(rawData);
        }

        public List<double> rawData { get; set; }

		public void append(Matrix3D param1)
        {

        }

        public void prepend(Matrix3D param1)
        {
        }

        public bool invert()
        {
            return false;
        }

        public void identity()
        {
        }

        /// <summary>
        /// Returns null here, and recompose below returns false, whatever orientation string is
        /// given.
        /// </summary>
        public List<UnityEngine.Vector3> decompose(string param1 = "eulerAngles")
        {
            List<UnityEngine.Vector3> result = null;
            return result;
        }

        public bool recompose(List<UnityEngine.Vector3> param1, string param2 = "eulerAngles")
        {
            return false;
        }

        public UnityEngine.Vector3 position { get; set; }

        public void appendTranslation(double param1, double param2, double param3)
        {
        }

        public void appendRotation(double param1, UnityEngine.Vector3 param2, UnityEngine.Vector3 param3)
        {
        }

        public void appendScale(double param1, double param2, double param3)
        {
        }

        public void prependTranslation(double param1, double param2, double param3)
        {
        }

        public void prependRotation(double param1, UnityEngine.Vector3 param2, UnityEngine.Vector3 param3)
        {
        }

        public void prependScale(double param1, double param2, double param3)
        {
        }

        /// <summary>
        /// Both transform methods return their input unchanged, acting as an identity transform.
        /// </summary>
        public UnityEngine.Vector3 transformVector(UnityEngine.Vector3 vector)
        {
            return vector;
        }

        public UnityEngine.Vector3 deltaTransformVector(UnityEngine.Vector3 vector)
        {
            return vector;
        }

        public void transformVectors(List<double> param1, List<double> param2)
        {
        }

        /// <summary>
        /// Getter-only and never assigned, so it always reads 0.
        /// </summary>
        public double determinant { get; }

        public void transpose()
        {
        }

        public void pointAt(UnityEngine.Vector3 param1, UnityEngine.Vector3 param2, UnityEngine.Vector3 param3)
        {
        }

        public void interpolateTo(Matrix3D param1, double param2)
        {
        }
    }

}
