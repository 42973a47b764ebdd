/*
 * Motion state of one snowflake for Snowfall: start and finish points, per-call velocity,
 * remaining life and scale ratio, drawn with a GUI sprite.
 */
using flash.display;
using UnityEngine;
using libs;

namespace com.evvidor.bigfarm.snowfall {
	public class Snowflake:FSprite
	{
		public double velX;
		public double velY;
		public double speed = 1.5;
		public double ratio = 1.0;
		public double startX;
		public double startY;
		public double finishX;
		public double finishY;
		public double lifeTime;
		
		public Snowflake(uint radius)
		{
			sprite = Res.getGuiSprite("smoke");
		}
	}
}
