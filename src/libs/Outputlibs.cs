/*
 * Declares asset-backed display and sound types. The bitmap and movie-clip subclasses pull a
 * sprite from the Content folder through Res.getGuiSprite. The Sound subclasses each start loading
 * a clip named exactly like the class as soon as they are constructed. Every asset is chosen by a
 * hard-coded path string, so renaming a class leaves its asset unchanged, while renaming an asset
 * requires editing the matching string here.
 */
using System.Runtime;

using flash.display;
using flash.net;
using flash.utils;
using flash.media;
using flash.events;
using flash.xml;


namespace libs {
	/// <summary>
	/// Only the base MovieClip is built; this constructor assigns no sprite and adds no children.
	/// </summary>
	public class ANIM_Ballons : flash.display.MovieClip {

		public ANIM_Ballons() {
		}
	}

	
	/// <summary>
	/// The base bitmap is created 0 by 0 with transparency on and fill 0xFFFFFFFF. The visible
	/// image comes from the sprite assigned after the base constructor runs.
	/// </summary>
	public class PNG_building_site_tile : flash.display.BitmapData {
		public PNG_building_site_tile(int param0 = 256, int param1 = 256): base (0, 0, true, 0xFFFFFFFF){
			this.sprite = Res.getGuiSprite("Content/building_site_tile");
		}
	}
	
	/// <summary>
	/// Follows the same pattern as the building site tile: the sprite, not the base bitmap, carries
	/// the image, looked up under Content/fence_front.
	/// </summary>
	public class PNG_fence_front : flash.display.BitmapData {
		public PNG_fence_front(int param0 = 32, int param1 = 28): base (0, 0, true, 0xFFFFFFFF){
			this.sprite = Res.getGuiSprite("Content/fence_front");
		}
	}
	/// <summary>
	/// Identical to PNG_fence_front except for the Content/fence_left path.
	/// </summary>
	public class PNG_fence_left : flash.display.BitmapData{
		public PNG_fence_left(int param0 = 16, int param1 = 36): base (0, 0, true, 0xFFFFFFFF){
			this.sprite = Res.getGuiSprite("Content/fence_left");
		}
	}
	

	/// <summary>
	/// Each crane part is its own clip holding one sprite, so the three parts are separate objects
	/// that can be positioned independently.
	/// </summary>
	public class SYMB_Crane_Bottom : flash.display.MovieClip{
		public SYMB_Crane_Bottom(){
			this.sprite = Res.getGuiSprite("Content/crane_bottom");
		}
	}

	/// <summary>
	/// Uses the same single-sprite construction as the bottom part, with Content/crane_middle.
	/// </summary>
	public class SYMB_Crane_Middle : flash.display.MovieClip{
		public SYMB_Crane_Middle(){
			this.sprite = Res.getGuiSprite("Content/crane_middle");
		}
	}

	public class SYMB_Crane_Top : flash.display.MovieClip{
		public SYMB_Crane_Top(){
			this.sprite = Res.getGuiSprite("Content/crane_top");
		}
	}

	/// <summary>
	/// Builds a six-sprite clip in which each frame gets a fresh FSprite. The blocks run f1 to f6,
	/// so their order is the order in which the sprites are handed to addSpriteToClips.
	/// </summary>
	public class SYMB_Scaffolding_Front : flash.display.MovieClip{
		public SYMB_Scaffolding_Front(){
			flash.display.FSprite sprite1 = new FSprite();
			sprite1.sprite = Res.getGuiSprite("Content/scaffolding_f1");
			this.addSpriteToClips(sprite1);
			flash.display.FSprite sprite2 = new FSprite();
			sprite2.sprite = Res.getGuiSprite("Content/scaffolding_f2");
			this.addSpriteToClips(sprite2);
			flash.display.FSprite sprite3 = new FSprite();
			sprite3.sprite = Res.getGuiSprite("Content/scaffolding_f3");
			this.addSpriteToClips(sprite3);
			flash.display.FSprite sprite4 = new FSprite();
			sprite4.sprite = Res.getGuiSprite("Content/scaffolding_f4");
			this.addSpriteToClips(sprite4);
			flash.display.FSprite sprite5 = new FSprite();
			sprite5.sprite = Res.getGuiSprite("Content/scaffolding_f5");
			this.addSpriteToClips(sprite5);
			flash.display.FSprite sprite6 = new FSprite();
			sprite6.sprite = Res.getGuiSprite("Content/scaffolding_f6");
			this.addSpriteToClips(sprite6);
		}
	}
	
	/// <summary>
	/// Uses the same six-step construction as the front scaffolding, with the l1 to l6 assets in
	/// ascending order.
	/// </summary>
	public class SYMB_Scaffolding_Left : flash.display.MovieClip{
		public SYMB_Scaffolding_Left(){
			flash.display.FSprite sprite1 = new FSprite();
			sprite1.sprite = Res.getGuiSprite("Content/scaffolding_l1");
			this.addSpriteToClips(sprite1);
			flash.display.FSprite sprite2 = new FSprite();
			sprite2.sprite = Res.getGuiSprite("Content/scaffolding_l2");
			this.addSpriteToClips(sprite2);
			flash.display.FSprite sprite3 = new FSprite();
			sprite3.sprite = Res.getGuiSprite("Content/scaffolding_l3");
			this.addSpriteToClips(sprite3);
			flash.display.FSprite sprite4 = new FSprite();
			sprite4.sprite = Res.getGuiSprite("Content/scaffolding_l4");
			this.addSpriteToClips(sprite4);
			flash.display.FSprite sprite5 = new FSprite();
			sprite5.sprite = Res.getGuiSprite("Content/scaffolding_l5");
			this.addSpriteToClips(sprite5);
			flash.display.FSprite sprite6 = new FSprite();
			sprite6.sprite = Res.getGuiSprite("Content/scaffolding_l6");
			this.addSpriteToClips(sprite6);
		}
	}
	
	/// <summary>
	/// The base is built with a null stream and a null context, then load starts fetching the
	/// request named after this class. Every Sound subclass below follows this pattern, so each new
	/// instance issues its own load.
	/// </summary>
	public class sfx_add_road : flash.media.Sound{
		public sfx_add_road(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_add_road"));
		}
	}
	public class sfx_add_crops : flash.media.Sound{
		public sfx_add_crops(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_add_crops"));
		}
	}
	public class sfx_add_object : flash.media.Sound{
		public sfx_add_object(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_add_object"));
		}
	}
	/// <summary>
	/// The request strings copy the class names character for character, including bonustake_start,
	/// which has no underscore between bonus and take.
	/// </summary>
	public class sfx_bonus_out : flash.media.Sound{
		public sfx_bonus_out(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_bonus_out"));
		}
	}
	public class sfx_bonus_take : flash.media.Sound{
		public sfx_bonus_take(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_bonus_take"));
		}
	}
	public class sfx_bonustake_start : flash.media.Sound{
		public sfx_bonustake_start(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_bonustake_start"));
		}
	}
	public class sfx_build_process : flash.media.Sound{
		public sfx_build_process(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_build_process"));
		}
	}
	public class sfx_buy_cash : flash.media.Sound{
		public sfx_buy_cash(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_buy_cash"));
		}
	}
	public class sfx_buy_oil : flash.media.Sound{
		public sfx_buy_oil(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_buy_oil"));
		}
	}
	/// <summary>
	/// The diesel and petrol start and stop pairs differ only in their request names.
	/// </summary>
	public class sfx_car_start_diesel : flash.media.Sound{
		public sfx_car_start_diesel(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_car_start_diesel"));
		}
	}
	public class sfx_car_stop_diesel : flash.media.Sound{
		public sfx_car_stop_diesel(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_car_stop_diesel"));
		}
	}
	public class sfx_car_start_petrol : flash.media.Sound{
		public sfx_car_start_petrol(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_car_start_petrol"));
		}
	}
	public class sfx_car_stop_petrol : flash.media.Sound{
		public sfx_car_stop_petrol(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_car_stop_petrol"));
		}
	}
	public class sfx_click : flash.media.Sound{
		public sfx_click(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_click"));
		}
	}
	/// <summary>
	/// coins_out and coins_take, like the bonus sounds, are separate types with separate loads.
	/// </summary>
	public class sfx_coins_out : flash.media.Sound{
		public sfx_coins_out(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_coins_out"));
		}
	}
	public class sfx_coins_take : flash.media.Sound{
		public sfx_coins_take(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_coins_take"));
		}
	}
	public class sfx_collect_car : flash.media.Sound{
		public sfx_collect_car(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_collect_car"));
		}
	}
	public class sfx_collect_other : flash.media.Sound{
		public sfx_collect_other(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_collect_other"));
		}
	}
	public class sfx_cruiseliner : flash.media.Sound{
		public sfx_cruiseliner(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_cruiseliner"));
		}
	}
	public class sfx_fafa : flash.media.Sound{
		public sfx_fafa(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_fafa"));
		}
	}
	public class sfx_fishboat : flash.media.Sound{
		public sfx_fishboat(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_fishboat"));
		}
	}
	public class sfx_fortune_wheel_spin : flash.media.Sound{
		public sfx_fortune_wheel_spin(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_fortune_wheel_spin"));
		}
	}
	public class sfx_fortune_wheel_tick : flash.media.Sound{
		public sfx_fortune_wheel_tick(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_fortune_wheel_tick"));
		}
	}
	public class sfx_fuel_up : flash.media.Sound{
		public sfx_fuel_up(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_fuel_up"));
		}
	}
	public class sfx_grand_open : flash.media.Sound{
		public sfx_grand_open(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_grand_open"));
		}
	}
	public class sfx_house_click : flash.media.Sound{
		public sfx_house_click(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_house_click"));
		}
	}
	public class sfx_industry_click : flash.media.Sound{
		public sfx_industry_click(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_industry_click"));
		}
	}
	/// <summary>
	/// Each instance loads its asset again on construction, so reusing one instance avoids repeated
	/// loads.
	/// </summary>
	public class sfx_level_up : flash.media.Sound{
		public sfx_level_up(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_level_up"));
		}
	}
	public class sfx_load_up : flash.media.Sound{
		public sfx_load_up(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_load_up"));
		}
	}
	public class sfx_mission_complete : flash.media.Sound{
		public sfx_mission_complete(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_mission_complete"));
		}
	}
	public class sfx_new_action : flash.media.Sound{
		public sfx_new_action(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_new_action"));
		}
	}
	public class sfx_new_car : flash.media.Sound{
		public sfx_new_car(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_new_car"));
		}
	}
	public class sfx_new_mission : flash.media.Sound{
		public sfx_new_mission(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_new_mission"));
		}
	}
	/// <summary>
	/// Nothing here checks that the requested name exists.
	/// </summary>
	public class sfx_no : flash.media.Sound{
		public sfx_no(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_no"));
		}
	}
	public class sfx_prod_start : flash.media.Sound{
		public sfx_prod_start(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_prod_start"));
		}
	}
	/// <summary>
	/// The request is sfx_remove_obj, not the longer object spelling used by sfx_add_object, so
	/// search by the exact string.
	/// </summary>
	public class sfx_remove_obj : flash.media.Sound{
		public sfx_remove_obj(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_remove_obj"));
		}
	}
	public class sfx_scienceboat : flash.media.Sound{
		public sfx_scienceboat(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_scienceboat"));
		}
	}
	public class sfx_speedup : flash.media.Sound{
		public sfx_speedup(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_speedup"));
		}
	}
	public class sfx_start_build : flash.media.Sound{
		public sfx_start_build(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_start_build"));
		}
	}
	public class sfx_start_upgrade : flash.media.Sound{
		public sfx_start_upgrade(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_start_upgrade"));
		}
	}
	public class sfx_take_crops : flash.media.Sound{
		public sfx_take_crops(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_take_crops"));
		}
	}
	public class sfx_wind_out : flash.media.Sound{
		public sfx_wind_out(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_wind_out"));
		}
	}
	/// <summary>
	/// This is the last of the sound types. A new one is made by copying a class and setting both
	/// the class name and the request string to the asset name.
	/// </summary>
	public class sfx_yacht : flash.media.Sound{
		public sfx_yacht(): base(null, null){
			this.load(new flash.net.URLRequest("sfx_yacht"));
		}
	}
}
