/*
 * Declares a two-way mapping between screen points and 3D space points.
 */
using com.evvidor.geom;

namespace com.evvidor.iso.transformations {
	public interface IAxonometricTransformation{
		Point3D screenToSpace(Point3D screenPoint);
		Point3D spaceToScreen(Point3D spacePoint);
	}
}
