/*
 * Declares GUI symbols as MovieClip or BitmapData subclasses that fetch their art through
 * Res.getGuiSprite with paths relative to BigFarmGlobals.GUI_URL, without the Content prefix used
 * in Outputlibs. Background-style clips set their own sprite, while icons wrap their sprite in a
 * child DisplayObject so it can be offset from the clip origin. The friend tooltip combines an
 * icon child with an 80 by 80 placeholder child.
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
/// The dust clip draws its sprite directly, so it has no child to offset.
/// </summary>
public class BuildingDustBase : flash.display.MovieClip {
		public BuildingDustBase()
		{
			this.sprite = Res.getGuiSprite("BuildingDust");
		}
	}

public class GUI_Icon_Warehouse_Small : flash.display.MovieClip {
		public GUI_Icon_Warehouse_Small()
		{
			this.sprite = Res.getGuiSprite("inventory_icon_warehouse");
		}
	}
/// <summary>
/// The coloured backgrounds (blue, red, brown and yellow) set the clip's own sprite and add no
/// children.
/// </summary>
public class GUI_Info_Icon_Blue : flash.display.MovieClip {
		public GUI_Info_Icon_Blue()
		{
			this.sprite = Res.getGuiSprite("bg_blue_info_icon");
		}
	}
/// <summary>
/// The icon is placed in a child DisplayObject; no x or y is set here, so the child keeps its
/// default position.
/// </summary>
public class GUI_Info_Icon_Collect : flash.display.MovieClip {
		public GUI_Info_Icon_Collect()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("icon_gold");
			this.addChild(icon);
		}
	}

/// <summary>
/// The offsets move the child relative to the clip; here it moves 3 pixels up, since y grows
/// downward in Flash display coordinates.
/// </summary>
public class GUI_Info_Icon_Dig : flash.display.MovieClip {
		public GUI_Info_Icon_Dig()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_10");
			icon.x = 0;
			icon.y = -3;
			this.addChild(icon);
		}
	}

/// <summary>
/// The icon is offset (14, 8) from the clip origin, so a replacement sprite of a different size
/// would need these numbers rechecked.
/// </summary>
public class GUI_Info_Icon_Energy : flash.display.MovieClip {
		public GUI_Info_Icon_Energy()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_03");
			icon.x = 14;
			icon.y = 8;
			this.addChild(icon);
		}
	}


public class GUI_Info_Icon_Exclamation : flash.display.MovieClip {
		public GUI_Info_Icon_Exclamation()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_15");
			this.addChild(icon);
		}
	}
/// <summary>
/// The icon is offset (12, 10) from the clip origin.
/// </summary>
public class GUI_Info_Icon_Percent : flash.display.MovieClip {
		public GUI_Info_Icon_Percent()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_15");
			icon.x = 12;
			icon.y = 10;
			this.addChild(icon);
		}
	}

/// <summary>
/// Only y is moved, 2 pixels up; x keeps its default.
/// </summary>
public class GUI_Info_Icon_Car : flash.display.MovieClip {
		public GUI_Info_Icon_Car()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_16");
			icon.y = -2;
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Fuel : flash.display.MovieClip {
		public GUI_Info_Icon_Fuel()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_07");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Idle : flash.display.MovieClip {
		public GUI_Info_Icon_Idle()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_01");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Load : flash.display.MovieClip {
		public GUI_Info_Icon_Load()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_05");
			this.addChild(icon);
		}
	}
public class GUI_Info_Icon_Open : flash.display.MovieClip {
		public GUI_Info_Icon_Open()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_09");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Peoples : flash.display.MovieClip {
		public GUI_Info_Icon_Peoples()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_02");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Red : flash.display.MovieClip {
		public GUI_Info_Icon_Red()
		{
			this.sprite = Res.getGuiSprite("bg_red_info_icon");
		}
	}

public class GUI_Info_Icon_Brown : flash.display.MovieClip {
		public GUI_Info_Icon_Brown()
		{
			this.sprite = Res.getGuiSprite("bg_brown_info_icon");
		}
}
/// <summary>
/// The stroke is a separate clip from the coloured backgrounds, so outline and fill are distinct
/// objects.
/// </summary>
public class GUI_Info_Stroke : flash.display.MovieClip {
		public GUI_Info_Stroke()
		{
			this.sprite = Res.getGuiSprite("bubble_stroke");
		}
	}

public class GUI_Info_Icon_Road : flash.display.MovieClip {
		public GUI_Info_Icon_Road()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_04");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Upgrade : flash.display.MovieClip {
		public GUI_Info_Icon_Upgrade()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("info_icon_06");
			this.addChild(icon);
		}
	}

public class GUI_Info_Icon_Yellow : flash.display.MovieClip {
		public GUI_Info_Icon_Yellow()
		{
			this.sprite = Res.getGuiSprite("bg_yellow_info_icon");
		}
	}

/// <summary>
/// Has no sprite or children; only width and height are set, both to 80.
/// </summary>
public class GUI_Placeholder : flash.display.MovieClip {
		public GUI_Placeholder()
		{
			this.width = 80;
			this.height = 80;
		}
	}
/// <summary>
/// placeholder is created by its field initializer before the constructor body runs, so it already
/// exists when it is positioned and added. It is added after the icon, which makes it the later
/// child, at (-22, -68) against the icon's (-31, -76).
/// </summary>
public class GUI_Tooltip_Friend : flash.display.MovieClip {
		public GUI_Placeholder placeholder = new GUI_Placeholder();
		public GUI_Tooltip_Friend()
		{
			flash.display.DisplayObject icon = new flash.display.DisplayObject();
			icon.sprite = Res.getGuiSprite("friend_info_icon");
			icon.x = -31;
			icon.y = -76;
			this.addChild(icon);
			
			placeholder.x = -22;
			placeholder.y = -68;
			this.addChild(placeholder);
		}
	}
public class GUI_Tutorial_Arrow : flash.display.MovieClip {
		public GUI_Tutorial_Arrow_Symbol arrow;
		public GUI_Tutorial_Arrow()
		{
		}
}
public class GUI_Tutorial_Arrow_Symbol : flash.display.MovieClip {
		public GUI_Tutorial_Arrow_Symbol()
		{}
}
/// <summary>
/// The four extension bitmaps follow the building site tile pattern: a 0 by 0 transparent base with
/// the image supplied by the assigned sprite.
/// </summary>
public class PNG_extension_ne : flash.display.BitmapData {
		public PNG_extension_ne(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("extension_ne");
		}
	}
public class PNG_extension_nw : flash.display.BitmapData {
		public PNG_extension_nw(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("extension_nw");
		}
	}
public class PNG_extension_se : flash.display.BitmapData {
		public PNG_extension_se(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("extension_se");
		}
	}
public class PNG_extension_sw : flash.display.BitmapData {
		public PNG_extension_sw(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("extension_sw");
		}
	}
/// <summary>
/// The outline assets are numbered out of direction order (ne uses outfiller_04, nw 03, se 01 and
/// sw 02), so each class names its file explicitly.
/// </summary>
public class PNG_extension_ne_outline : flash.display.BitmapData {
		public PNG_extension_ne_outline(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("outfiller_04");
		}
	}
public class PNG_extension_nw_outline : flash.display.BitmapData {
		public PNG_extension_nw_outline(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("outfiller_03");
		}
	}
public class PNG_extension_se_outline : flash.display.BitmapData {
		public PNG_extension_se_outline(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("outfiller_01");
		}
	}
public class PNG_extension_sw_outline : flash.display.BitmapData {
		public PNG_extension_sw_outline(int param0 = 192, int param1 = 120): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("outfiller_02");
		}
	}
/// <summary>
/// The two small icon bitmaps use the same pattern, loading icon_energy_small and icon_exp_small.
/// </summary>
public class PNG_icon_energy_small : flash.display.BitmapData {
		public PNG_icon_energy_small(int param0 = 15, int param1 = 19): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("icon_energy_small");
		}
}
public class PNG_icon_exp_small : flash.display.BitmapData {
		public PNG_icon_exp_small(int param0 = 19, int param1 = 19): base (0, 0, true, 0xFFFFFFFF)
		{
			this.sprite = Res.getGuiSprite("icon_exp_small");
		}
	}
}
