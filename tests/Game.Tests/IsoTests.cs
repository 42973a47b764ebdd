/*
 * Checks the isometric conversions: a map point to the screen and back, whether the given point is
 * overwritten, the screen box of a ground footprint, and the distance between 3D points.
 */
using com.evvidor.geom;
using com.evvidor.iso;
using Xunit;

namespace Game.Tests
{
    public class IsoTests
    {
        [Fact]
        public void MapAndScreenConvertBothWays()
        {
            // The true argument asks for a new point, so the screen point is still intact when it
            // is converted back below.
            var screen = IsoMath.isoToScreen(new Point3D(2, 0, 1), true);
            Assert.Equal(2, screen.x);
            Assert.Equal(0, screen.y);

            var back = IsoMath.screenToIso(screen, true);
            Assert.Equal(2, back.x, 6);
            Assert.Equal(0, back.y, 6);
            Assert.Equal(1, back.z, 6);
        }

        [Fact]
        public void ConversionOverwritesTheGivenPointUnlessAskedForANewOne()
        {
            var p = new Point3D(1, 1, 0);
            Assert.Same(p, IsoMath.isoToScreen(p));
            Assert.Equal(0, p.x);
            Assert.Equal(1, p.y);
        }

        [Fact]
        public void GroundPixelSizeIsTheFootprintsScreenBox()
        {
            var size = IsoMath.GroundPixelSize(2, 2);
            Assert.Equal(4f, size.x);
            Assert.Equal(2f, size.y);
        }

        [Fact]
        public void DistanceOfPoints()
        {
            // sqrt(1 + 4 + 4) = 3, compared to five decimal places.
            Assert.Equal(3, Point3D.distance(new Point3D(0, 0, 0), new Point3D(1, 2, 2)), 5);
        }
    }
}
