/*
 * Holds the string identifiers of the shop window's tabs. The class has no state or behaviour of
 * its own.
 */
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using libs;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.gui.windows.shop
{
    public class ShopWindow
    {
        public const string TAB_SPECIAL = "special";
        public const string TAB_HOUSES = "houses";
        public const string TAB_PRODUCTION = "production";
        public const string TAB_COMMERCE = "commerce";
        public const string TAB_FARM = "farm";
        public const string TAB_TRANSPORT = "transport";
        public const string TAB_ELECTRICITY = "electricity";
        public const string TAB_MUNICIPAL = "municipal";
        public const string TAB_DECOR = "decoration";
        public const string TAB_MISC = "misc";
        public const string TAB_FIELD = "tab_field";
    }
}
