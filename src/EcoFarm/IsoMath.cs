/*
 * Extension helpers for the isometric farm field: conversions between iso grid coordinates, world
 * space and screen space, plus snapping, sector rounding and object centre points. ToWorld and
 * ToIso are the core pair. The object helpers build an iso point from a GameFieldObject's position
 * and size and pass it through ToWorld, and the screen helpers go through Camera.main.
 */
using UnityEngine;
using com.evvidor.bigfarm.field;

namespace EcoFarm
{
    public static class IsoMath
    {
        private const int SectorSize = 8;

        #region Utils

        public static Vector3 ToVector3(this Vector2Int vector)
        {
            return new Vector3(vector.x, vector.y);
        }

        public static Vector2 ToVector2(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.y);
        }

        public static Vector2 ToVector2(this global::flash.geom.Point point)
        {
            return new Vector2((float)point.x, (float)point.y);
        }

        #endregion
        
        #region Fundamental Math

        /// <summary>
        /// Базовое преобразование Iso -&gt; World
        /// </summary>
        /// <param name="vector">Вектор в изометрической сетке</param>
        /// <returns>Вектор в мировом пространстве</returns>
        public static Vector3 ToWorld(this Vector3 vector)
        {
            // One step along iso x moves 16 right and 16 down in world, one step along iso y moves
            // 32 left and 8 down, and each unit of z lifts by 16. E.g. iso (1,0,0) gives world
            // (16,-16,0), and (0,1,0) gives (-32,-8,0).
            double x = vector.x * 16 - vector.y * 32;
            double y = -vector.x * 16 - vector.y * 8 + vector.z * 16;
            double z = vector.z;
            return new Vector3((float)x, (float)y, (float)z);
        }
        
        public static Vector3 ToWorldInverted(this Vector3 vector)
        {
			double x = vector.x * 16 - vector.y * 32;
			// Same x as ToWorld, but every term of y has its sign flipped, so iso (1,0,0) lands at
			// (16,16,0).
			double y = vector.x * 16 + vector.y * 8 - vector.z * 16;
            double z = vector.z;
            return new Vector3((float)x, (float)y, (float)z);
        }

        public static Vector3 ToWorldInverted(this Vector2Int vector)
		{
			double x = vector.x * 16 - vector.y * 32;
			// Ground-level form of the Vector3 overload: z is 0 and adds nothing to y.
			double y = vector.x * 16 + vector.y * 8;
			return new Vector3((float)x, (float)y, 0);
		}

        /// <summary>
        /// Базовое преобразование World -&gt; Iso
        /// </summary>
        /// <param name="vector">Вектор в мировом пространстве</param>
        /// <returns>Вектор в изометрической сетке</returns>
        public static Vector3 ToIso(this Vector3 vector)
        {
            // Undoes ToWorld for points with z = 0: world (16,-16) gives ((16+64)/80, (16-16)/40)
            // = (1,0). The z lift is not taken out first, so iso (0,0,1), which is world (0,16,1),
            // comes back as (-0.8,-0.4,1).
            double x = (vector.x - vector.y*4)/80;
            double y = (-vector.y - vector.x)/40;
            double z = vector.z;
            return new Vector3((float)x, (float)y, (float)z);
        }

        #endregion

        #region Utils

        public static Vector3 ToVector3(this Vector2 vector)
        {
            return new Vector3(vector.x, vector.y);
        }

        public static Vector2Int Floor(this Vector2 vector)
        {
            return new Vector2Int(Mathf.FloorToInt(vector.x), Mathf.FloorToInt(vector.y));
        }

        public static Vector2Int Sector(this Vector2Int vector)
        {
            // Rounds each component down to the enclosing multiple of 8. The float division keeps
            // floor behaviour for negatives, so (13,-3) gives (8,-8).
            return new Vector2Int(Mathf.FloorToInt(vector.x / (float)SectorSize) * SectorSize,
                Mathf.FloorToInt(vector.y / (float)SectorSize) * SectorSize);
        }

        #endregion


        /// <summary>
        /// Вверх от центра объекта iso
        /// </summary>
        /// <param name="gameFieldObject">GameFieldObject</param>
        /// <returns>iso координаты вверху</returns>
        public static Vector3 ObjectTopCenterIso(this GameFieldObject gameFieldObject)
        {
		var iso = ObjectCenterIso(gameFieldObject);
            // ObjectCenterIso leaves z at 0, so the result's z is the object's isoSizeZ alone, not
            // isoZ plus the height.
            iso.z += gameFieldObject.isoSizeZ;
            return iso;
        }
        
        /// <summary>
        /// Вверх от центра объекта в мировой системе координат
        /// </summary>
        /// <param name="gameFieldObject">GameFieldObject</param>
        /// <returns>мировые координаты вверху</returns>
		public static Vector3 ObjectTopCenterWorld(this GameFieldObject gameFieldObject)
        {
            var iso = ObjectTopCenterIso(gameFieldObject);
            return iso.ToWorld();
        }

        /// <summary>
        /// Центр объекта в iso координатах
        /// </summary>
        /// <param name="gameFieldObject">GameFieldObject</param>
        /// <returns>центр объекта в iso</returns>
        public static Vector3 ObjectCenterIso(this GameFieldObject gameFieldObject)
        {
			// The two-argument constructor leaves z at 0; e.g. isoX 4 with isoSizeX 3 gives a
			// centre x of 5.5.
			return new Vector3(gameFieldObject.isoX + (gameFieldObject.isoSizeX)/2f,
                               gameFieldObject.isoY + (gameFieldObject.isoSizeY)/2f);
        }

        /// <summary>
        /// Центр объекта в мировых координатах
        /// </summary>
        /// <param name="gameFieldObject">GameFieldObject</param>
        /// <returns>центр объекта в мировых координатах</returns>
        public static Vector3 ObjectCenterWorld(this GameFieldObject gameFieldObject)
        {
            var iso = ObjectCenterIso(gameFieldObject);
            return iso.ToWorld();
        }

        /// <summary>
        /// Перевод в координаты на экране
        /// </summary>
        /// <param name="vector"> Вектор в мировой системе координат</param>
        /// <returns>координаты в пространстве экрана</returns>
        public static Vector3 ToScreen(this Vector3 vector)
		{
			return vector.WorldToScreen();
		}

		public static Vector3 WorldToScreen(this Vector3 vector)
		{
			if(Camera.main != null)
			{
				return Camera.main.WorldToScreenPoint(vector);
			}
		    // Without a main camera the error is logged and Vector3.zero returned, a value callers
		    // cannot tell apart from a real origin point.
		    Debug.LogError("Trying to convert world to screen without camera");
		    return Vector3.zero;
		}

		public static Vector3 ScreenToWorld(this Vector3 screenVector)
		{
			if(Camera.main != null)
			{
				return Camera.main.ScreenToWorldPoint(screenVector);
			}
            Debug.LogError("Trying to convert screen to world without camera");
            return Vector3.zero;
        }
		
		public static Vector3 ScreenToWorld(this Vector2 screenVector)
		{
			if(Camera.main != null)
			{
				// The Vector2 widens to z = 0, and ScreenToWorldPoint reads z as distance from the
				// camera, so the point is taken at zero depth.
				return Camera.main.ScreenToWorldPoint(screenVector);
			}
			Debug.LogError("Trying to convert screen to world without camera");
			return Vector3.zero;
		}

        /// <summary>
        /// Центр объекта iso в локальной стстеме координат
        /// </summary>
        /// <param name="gameFieldObject">GameFieldObject</param>
        /// <returns>local center</returns>
        public static Vector3 ObjectCenterLocalIso(this GameFieldObject gameFieldObject)
        {
			return new Vector3(gameFieldObject.isoSizeX / 2f,
                               gameFieldObject.isoSizeY / 2f);
        }

        public static Vector2Int SnapTo(this Vector3 vector, int snapX, int snapY)
        {
            // Floors to a grid with the given step on each axis; e.g. (13.5, 7) with steps (4, 2)
            // gives (12, 6).
            return new Vector2Int(Mathf.FloorToInt(vector.x / snapX) * snapX,
                Mathf.FloorToInt(vector.y / snapY) * snapY);
        }

        public static Vector2Int SnapTo(this Vector3 vector, Vector2Int snap)
        {
            return SnapTo(vector, snap.x, snap.y);
        }
  
        
        public static bool IsCloserThan(this GameFieldObject objA, GameFieldObject objB)
        {
            int xb = objA.isoX + objA.isoSizeX;
            int yb = objA.isoY + objA.isoSizeY;
            int zb = objA.isoZ + objA.isoSizeZ;

            // True when objB is a different object whose lower corner lies inside objA's far
            // bounds on all three axes; objB's own size is not checked. E.g. with objA at (0,0,0)
            // and size (2,2,1), objB at (1,1,0) passes and objB at (2,0,0) fails on x.
            return (objA != objB) && (objB.isoX < xb) && (objB.isoY < yb) && (objB.isoZ < zb);
        }

    }

 

}
