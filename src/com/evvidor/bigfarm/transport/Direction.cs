/*
 * Turns a grid step into one of four facing codes (NW 0, NE 1, SE 2, SW 3, or UNDEFINED -1), and
 * also reverses facings and ranks them against each other.
 */
namespace com.evvidor.bigfarm.transport
{
	public class Direction
	{
		public const int UNDEFINED = -1;
		public const int NW = 0;
		public const int NE = 1;
		public const int SE = 2;
		public const int SW = 3;

		public Direction()
		{

		}

		/// <summary>
		/// dx is checked before dy, so dx=1, dy=-1 gives SE. dy only counts when dx is 0, and zero
		/// for both gives UNDEFINED.
		/// </summary>
		public static int getDirectionByCoords(int dx, int dy)
		{
			if (dx > 0)
			{
				return SE;
			}
			if (dx < 0)
			{
				return NW;
			}
			if (dy > 0)
			{
				return SW;
			}
			if (dy < 0)
			{
				return NE;
			}

			return UNDEFINED;
		}

		public static int getOppositeDirection(int value)
		{
			switch(value)
			{
				case 0 : return 2;
				case 1 : return 3;
				case 2 : return 0;
				case 3 : return 1;
				default : return -1;
			}
		}
		
		/// <summary>
		/// Ranks NE, SE, SW, NW from high to low, so (SW, NW) gives 1 and (SW, SE) gives -1. Equal
		/// values, or an unknown first value, give 0.
		/// </summary>
		public static int CompareDepth(int directionOne, int directionTwo)
		{
			if (directionOne == directionTwo)
				return 0;
				
			switch(directionOne)
			{
				case NE:
					return 1;
				case SE:
					if (directionTwo == NE)
						return -1;
					else
						return 1;
				case SW:
					if (directionTwo == NE || directionTwo == SE)
						return -1;
					else
						return 1;
				case NW:
					return -1;
	
			}
	
			return 0;
		}
	}
}
