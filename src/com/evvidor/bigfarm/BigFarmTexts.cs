/*
 * Holds the game's user-facing texts as public static string fields, plus four Vector<string>
 * lists of share messages, each with a built-in default in Russian or English. None of the fields
 * is readonly, so any code can overwrite them at run time, and a reader gets whatever value is
 * current when it reads. Assigning a field notifies no one. Listeners to TranslationLoaded learn
 * of new values only when some code calls OnTranslationLoaded, and they must then read the fields
 * again. Many templates carry numbered placeholders that start at {1}, and several messages are
 * split across two fields.
 */
using System;
using UnityEngine;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// The class is not static, but every member is static, so an instance carries nothing of its
	/// own. Everything is reached through the type name, and the whole type is initialised the
	/// first time any member is touched.
	/// </summary>
	public class BigFarmTexts
	{
		/// <summary>
		/// This is a static event, so its subscriber list lives as long as the application. A
		/// handler belonging to a destroyed Unity object stays referenced until it is removed with
		/// -=. Handlers get no arguments, so each must read the fields it needs itself.
		/// </summary>
		public static event Action TranslationLoaded;

		/// <summary>
		/// Raises TranslationLoaded synchronously on the calling thread, running the handlers in
		/// subscription order. If one handler throws, the handlers after it do not run and the
		/// exception reaches the caller. With no subscribers the call does nothing.
		/// </summary>
		public static void OnTranslationLoaded()
		{
			// The delegate is copied into a local first. If another thread removes the last
			// handler between the null check and the call, the event field turns null, but this
			// snapshot does not.
			var loaded = TranslationLoaded;

			// With no subscribers the event's backing delegate is null, and invoking it directly
			// would throw NullReferenceException.
			if (loaded != null)
			{
				// Delegates are immutable, so a handler that subscribes or unsubscribes during
				// this call changes only later raises, not the handlers running now.
				loaded();
			}
		}

		/// <summary>
		/// Has no default wording, and neither do the other fields initialised with string.Empty.
		/// Each carries text only after some code assigns it.
		/// </summary>
		public static string TXT_PROMO_TEXT = string.Empty;
		/// <summary>
		/// This is its own mutable field, so reassigning it changes what readers of this field see
		/// but never affects string.Empty.
		/// </summary>
		public static string TXT_EMPTY_STRING = "";
		/// <summary>
		/// Generic button captions. TXT_BTN_OK, TXT_TAP_AND_HOLD and TXT_BTN_PLAY default to
		/// English while their neighbours default to Russian. A language switch that leaves a field
		/// untouched keeps that field's default language.
		/// </summary>
		public static string TXT_BTN_OK = "OK";
		public static string TXT_BTN_CANCEL = "Отмена";
		public static string TXT_BTN_CLOSE = "Закрыть";
		public static string TXT_BTN_ASK = "Попросить";
		public static string TXT_BTN_DELIVER_ITEMS = "Привезти предметы";
		public static string TXT_BTN_USE = "Использовать";
		public static string TXT_BTN_SPEEDUP = "Ускорить";
		public static string TXT_BTN_GIFT = "Подарок";
		public static string TXT_BTN_VISIT_FRIEND = "В гости";
		public static string TXT_TAP_AND_HOLD = "Tap and hold";
		public static string TXT_BTN_HOME = "Домой";
		public static string TXT_BTN_SELECT_ALL = "Выбрать все";
		public static string TXT_BTN_DESELECT = "Отменить выбор";
		public static string TXT_BTN_INVITE = "Пригласить";
		public static string TXT_BTN_PLAY = "Play";

		/// <summary>
		/// Default text for a search input, in English like several other defaults in this class.
		/// </summary>
		public static string TXT_INPUT_SEARCH = "Search by name...";

		public static string TXT_COMING_SOON = "Скоро";
		public static string TXT_TIME_LEFT = "Осталось времени";
		public static string TXT_CHOOSE_YOUR_COUNTRY = "Choose your country";

		public static string TXT_SHARE_COMMENT_DEFAULT = "Click here and post a custom message!";

		/// <summary>
		/// The embedded \n breaks the message into two lines when the label honours newlines. The
		/// same escape appears in many hints and tooltips below.
		/// </summary>
		public static string TXT_ASK_FOR_ITEM_NOT_AVAILABLE = "Закончились все доступные запросы на предметы сегодня.\nПожалуйста ,  подождите до завтра.";
		/** string */
		public static string TXT_ASK_FOR_ITEM_NO_FRIENDS = "Не осталось друзей ,  у которых можно попросить предметы.\nПожалуйста ,  подождите до завтра или пригласите новых друзей.";
		/** string */
		public static string TXT_INVITE_FRIEND_NOT_AVAILABLE = "К сожалению ,  сейчас больше некого пригласить в игру.";
		/** string */
		public static string TXT_ASK_FOR_ITEM_CALLSLEFT = "Можно отправить  еще {1}.  Выбрано {2}";
		/// <summary>
		/// First half of a two-part message whose second half is TXT_CAN_VISIT_FRIENDS_INFO_2.
		/// Neither field has a placeholder, so anything shown after this text must be joined on by
		/// the code that displays it.
		/// </summary>
		public static string TXT_CAN_VISIT_FRIENDS_INFO_1 = "Вы можете посетить еще";
		/** string */
		public static string TXT_CAN_VISIT_FRIENDS_INFO_2 = "Пожалуйста ,  подождите до завтра";

		// Состояния автомобилей
		public static string TXT_VEHICLE_STATE_IDLE = "Свободен";
		/// <summary>
		/// Vehicle status captions, one field per state. Choosing the right one is left to the
		/// reader of the field, since nothing here maps states to texts.
		/// </summary>
		public static string TXT_VEHICLE_STATE_ON_DUTY = "В пути";
		public static string TXT_VEHICLE_STATE_BUYING = "Едет из магазина в гараж";
		public static string TXT_VEHICLE_STATE_WAITING_FOR_FUELING = "Ожидает заправки";
		public static string TXT_VEHICLE_STATE_WAITING_FOR_LOADING = "Ожидает погрузки";
		/// <summary>
		/// The only template in this group. Like every template here, it numbers its placeholder
		/// from {1}, so the code filling it must put its first value into {1}. Passed directly to
		/// string.Format with one argument, {1} would raise FormatException.
		/// </summary>
		public static string TXT_VEHICLE_STATE_UNKNOWN = "Неизвестный статус {1}";
		public static string TXT_VEHICLE_STATE_WITH_REWARD = "Собрать прибыль";
		 
		// Таймер
		public static string TXT_TIMER_FINISHED = "Готово!";
		/// <summary>
		/// Same default as TXT_BTN_SPEEDUP but a separate field. Reassigning one leaves the other
		/// unchanged, so both must be set to stay equal.
		/// </summary>
		public static string TXT_TIMER_SPEEDUP = "Ускорить";

		// Tooltips
		public static string TXT_TOOLTIP_BTN_INVENTORY = "Инвентарь";
		/// <summary>
		/// Tooltip texts. The toggles further down come in _ON/_OFF pairs, one field per state, so
		/// a toggle picks between two fields rather than formatting one.
		/// </summary>
		public static string TXT_TOOLTIP_BTN_SHOP = "Магазин";
		public static string TXT_TOOLTIP_BTN_GARAGE = "Гараж";
		public static string TXT_TOOLTIP_BTN_SELECT_ACTION = "Выбрать действие";
		public static string TXT_TOOLTIP_MODE_MOVE = "Перемещение";
		public static string TXT_TOOLTIP_MODE_SELL = "Снос построек";
		public static string TXT_TOOLTIP_MODE_ROAD = "Строительство дорог";
		public static string TXT_TOOLTIP_MODE_STORE = "Переместить на склад";
		public static string TXT_TOOLTIP_SETTINGS = "Настройки";
		/// <summary>
		/// For each pair below, the _ON text names the action that turns a setting on and _OFF
		/// names the one that turns it off. Which one to show depends on the current state, outside
		/// this class.
		/// </summary>
		public static string TXT_TOOLTIP_FULLSCREEN_ON = "Полноэкранный режим";
		public static string TXT_TOOLTIP_FULLSCREEN_OFF = "Отключить полноэкранный режим";
		public static string TXT_TOOLTIP_ANIMATION_ON = "Включить анимацию";
		public static string TXT_TOOLTIP_ANIMATION_OFF = "Отключить анимацию";
		public static string TXT_TOOLTIP_MUSIC_ON = "Включить музыку";
		public static string TXT_TOOLTIP_MUSIC_OFF = "Отключить музыку";
		public static string TXT_TOOLTIP_SOUNDS_ON = "Включить звуки";
		public static string TXT_TOOLTIP_SOUNDS_OFF = "Отключить звуки";
		public static string TXT_TOOLTIP_QUALITY_HIGH = "Включить высокое качество";
		public static string TXT_TOOLTIP_QUALITY_LOW = "Отключить высокое качество";
		public static string TXT_TOOLTIP_POPULATION = "Население";
		public static string TXT_TOOLTIP_ELECTRICITY = "Электроэнергия";
		public static string TXT_TOOLTIP_GOVERMENT = "Администрация";
		public static string TXT_TOOLTIP_COMMERCE = "Коммерция";
		public static string TXT_TOOLTIP_CAR_SPACE = "Машиноместо";
		public static string TXT_TOOLTIP_WAREHOUSE_SPACE = "Вместимость склада";
		public static string TXT_TOOLTIP_REPUTATION_LEVEL = "Уровень репутации";
		public static string TXT_TOOLTIP_MISSION = "Откроется после задания";
		/// <summary>
		/// Three lines. The spaces after the second \n indent the last line, which holds only if
		/// the label keeps leading whitespace.
		/// </summary>
		public static string TXT_TOOLTIP_FRIEND_BONUS_INVITE_ONE = "+ 2 канистры с топливом сейчас!\n+ 2 банкноты ,  если друг зайдет \n   в игру";
		public static string TXT_TOOLTIP_FRIEND_BONUS_TAKE_COINS = "Занять у друга 5 монет";

		/// <summary>
		/// Two lines joined by \n, so the tooltip shows a title line and a second line.
		/// </summary>
		public static string TXT_TOOLTIP_BUTTON_WISHLIST = "Коллекции\nВ разработке";
		public static string TXT_TOOLTIP_BUTTON_SENDGIFT = "Отправить подарок";
		public static string TXT_TOOLTIP_BUTTON_WAKE = "Разбудить";

		/// <summary>
		/// SHOP_GIVES, SHOP_PRODUCES, SHOP_TAKE and SHOP_CARGOS end in two spaces, so a value
		/// appended straight after stays apart from the word. Appending 50 to this default gives
		/// "Приносит  50".
		/// </summary>
		public static string TXT_TOOLTIP_SHOP_GIVES = "Приносит  ";
		public static string TXT_TOOLTIP_SHOP_PRODUCES = "Производит  ";
		public static string TXT_TOOLTIP_SHOP_TAKE = "Нужно  ";
		public static string TXT_TOOLTIP_SHOP_BUILDING_FINISH_ITEMS = "Предметы для завершения";
		public static string TXT_TOOLTIP_SHOP_BUILDING_TIME = "Время постройки";
		public static string TXT_TOOLTIP_SHOP_CARGOS = "Перевозит  ";
		public static string TXT_TOOLTIP_SHOP_GROW_TIME = "Время роста";
		public static string TXT_TOOLTIP_SHOP_GROWBOOSTER = "Ускоряет созревание растений";

		/// <summary>
		/// BANK_TIMER and BANK_TIMER_END both use \n to wrap onto a second line at a fixed point,
		/// not where the label would wrap.
		/// </summary>
		public static string TXT_TOOLTIP_BANK_TIMER = "Оставшееся время до окончания \nвыгодного предложения";
		public static string TXT_TOOLTIP_BANK_TIMER_END = "Последний шанс воспользоваться \nвыгодным предложением";
		public static string TXT_TOOLTIP_DISCOUNT_ICON = "Выгодное предложение по покупке игровой валюты";
		public static string TXT_TOOLTIP_BOOSTER_BUY = "Купить ускорители";
		public static string TXT_TOOLTIP_INVITE_FRIENDS_BONUS = "Получай щедрые бонусы \nприглашая друзей";

		/// <summary>
		/// This field, the next one and the statistics tooltip group below start without text. They
		/// show nothing until something assigns them.
		/// </summary>
		public static string TXT_TOOLTIP_DISCOUNT_FOR_EXTENSION = string.Empty;
		public static string TXT_TOOLTIP_FB_SALE = string.Empty;
		public static string TXT_TOOLTIP_EXCHANGE_ITEMS = "Количество оставшихся \nпредметов для обмена";
		public static string TXT_TOOLTIP_EXCHANGE_TIME_LEFT = "Оставшееся время \nдо окончания акции";

		public static string TXT_TOOLTIP_STATISTICS_EARNING_MAX = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_EARNING_PREV = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_BEAUTY = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_BEAUTY_BONUS_TODAY = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_GOVERMENT = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_ELECTRICITY = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_COMMERCE = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_POPULATION = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_REPUTATION = string.Empty;
		public static string TXT_TOOLTIP_STATISTICS_EXPERIENCE = string.Empty;

		// Окно с интерфейсом бонусов за приглашение друзей
		public static string TXT_INVITE_FRIENDS_TITLE = "ПРИГЛАСИТЬ ДРУЗЕЙ!";
		/// <summary>
		/// The friend counts 2, 5 and 10 are literal text, not values read from anywhere. They
		/// change only when the fields are reassigned.
		/// </summary>
		public static string TXT_INVITE_FRIENDS_OPT1 = "За 2 друга";
		public static string TXT_INVITE_FRIENDS_OPT2 = "За 5 друзей";
		public static string TXT_INVITE_FRIENDS_OPT3 = "За 10 друзей";
		/// <summary>
		/// {1} is the single value this template expects. With 3 in its place it reads "Пришло
		/// друзей 3".
		/// </summary>
		public static string TXT_INVITE_FRIENDS_INVITED = "Пришло  друзей {1}";

		// Склад
		public static string TXT_INVENTORY_TITLE = "СКЛАД";
		/// <summary>
		/// Warehouse titles come in two fields, the general one and the one for buildings, and each
		/// is reassigned on its own.
		/// </summary>
		public static string TXT_INVENTORY_BUILDINGS_TITLE = "СКЛАД ДЛЯ ЗДАНИЙ";
		//строка
		public static string TXT_INVENTORY_BTN_USE = "Использовать";

		// Окно покупки банкнот
		public static string TXT_BANK_TITLE = "ПОКУПКА ВАЛЮТЫ";
		/// <summary>
		/// Bank window texts: paired title and description fields for the two currencies.
		/// </summary>
		public static string TXT_BANK_BUY_COINS_TITLE = "КУПИТЬ МОНЕТЫ";
		public static string TXT_BANK_COINS_DESCRIPTION = "За монеты вы можете купить  основное здания ,  транспорт и ресурсы";
		public static string TXT_BANK_BUY_REAL_TITLE = "КУПИТЬ БАНКНОТЫ";
		public static string TXT_BANK_REAL_DESCRIPTION = "За банкноты вам доступны эксклюзивные постройки ,  топливо ,  бонусы и так далее";
		/** string */
		public static string TXT_BANK_DESCRIPTION = "Чем больше вы покупаете ,  тем выгоднее курс покупки!";
		/// <summary>
		/// Default tooltip for the bank window. Its neighbour TXT_BANK_FREE_MONEY_TOOLTIP has no
		/// default text.
		/// </summary>
		public static string TXT_BANK_FIRST_PAYMENT_TOOLTIP = "Первый совершенный платеж удваивается!";
		public static string TXT_BANK_FREE_MONEY_TOOLTIP = string.Empty;
		/// <summary>
		/// The percent sign and the word "FREE" are kept as two independent fields, so each can be
		/// translated or placed on its own.
		/// </summary>
		public static string TXT_BANK_PERCENTS_FREE_1 = "%";
		public static string TXT_BANK_PERCENTS_FREE_2 = "FREE";
		public static string TXT_BANK_SECURE_PAYMENT = "Secure Payment";
		public static string TXT_BANK_PRICE_INCLUDE_TAXES = "Price includ all applicable taxes";
		/// <summary>
		/// Bundle names, one field per bundle from first-aid to giga. There is no list, so a new
		/// bundle needs its own field.
		/// </summary>
		public static string TXT_BANK_BUNDLE_FIRST_AID_PACK = "Набор Первой Помощи";
		public static string TXT_BANK_BUNDLE_STARTER_PACK = "Набор Новичка";
		public static string TXT_BANK_BUNDLE_BIG_PACK = "Большой набор";
		public static string TXT_BANK_BUNDLE_PROFI_PACK = "Набор Профи";
		public static string TXT_BANK_BUNDLE_MEGA_PACK = "Огромный Набор";
		public static string TXT_BANK_BUNDLE_GIGA_PACK = "Гигантский набор";

		// Магазин
		//заголовок
		public static string TXT_SHOP_TITLE = "МАГАЗИН";
		//строка
		public static string TXT_SHOP_BTN_BUY = "Купить";
		//вкладки
		public static string TXT_SHOP_TAB_SPECIAL = "Специальное";
		/// <summary>
		/// One field per shop tab, so the tabs can be renamed one at a time. The Commerce tab
		/// shares its default with TXT_TOOLTIP_COMMERCE, yet the two fields are independent.
		/// </summary>
		public static string TXT_SHOP_TAB_HOUSES = "Жилье";
		public static string TXT_SHOP_TAB_PRODUCTION = "Производство";
		public static string TXT_SHOP_TAB_COMMERCE = "Коммерция";
		public static string TXT_SHOP_TAB_FARM = "Ферма";
		public static string TXT_SHOP_TAB_TRANSPORT = "Транспорт";
		public static string TXT_SHOP_TAB_ELECTRICITY = "Энергетика";
		public static string TXT_SHOP_TAB_MUNICIPAL = "Муниципальные";
		public static string TXT_SHOP_TAB_DECOR = "Декор";
		public static string TXT_SHOP_TAB_MISC = "Разное";
		public static string TXT_SHOP_TAB_BOOSTERS = "Ускорители";
		/// <summary>
		/// With level 7 in place of {1}, this reads "Доступно на уровне 7". TXT_NO_LEVEL further
		/// down follows the same one-placeholder pattern.
		/// </summary>
		public static string TXT_SHOP_MIN_LEVEL = "Доступно на уровне {1}";
		public static string TXT_SHOP_QUEST_REQUIRED = "Недоступно";
		public static string TXT_SHOP_DISCONT = "Скидка";
		//надпись
		public static string TXT_SHOP_INFO_PLACEHOLDER = "Нажмите на иконку товара, чтобы увидеть более подробную информацию.";
		/// <summary>
		/// The marker for new shop items. It has no placeholder and is shown as it stands.
		/// </summary>
		public static string TXT_SHOP_NEW_MARK = "Новое!";

		// Friends
		public static string TXT_FRIENDS_ADD_1 = "Добавь";
		/// <summary>
		/// Second half of the message started by TXT_FRIENDS_ADD_1. The two are kept apart, so they
		/// can sit on separate lines or labels.
		/// </summary>
		public static string TXT_FRIENDS_ADD_2 = "соседа";
		//заголовок
		public static string TXT_FRIENDS_INVITE_TITLE = "Пригласить друзей";
		/// <summary>
		/// Friend window titles and the three tabs: all, in game, not in game.
		/// </summary>
		public static string TXT_FRIENDS_ASK_ITEM_TITLE = "Попросить у друзей";
		public static string TXT_FRIENDS_INVITE_TAB_ALL = "Все";
		public static string TXT_FRIENDS_INVITE_TAB_IN_GAME = "В игре";
		public static string TXT_FRIENDS_INVITE_TAB_NOT_IN_GAME = "Не в игре";
		/// <summary>
		/// Ends in two spaces, so a selected count appended directly stays separated. Appending 4
		/// gives "Выбрано  4".
		/// </summary>
		public static string TXT_FRIENDS_INVITE_SELECTED = "Выбрано  ";

		// Окно уничтожения объекта
		//заголовок
		public static string TXT_DESTROY_WINDOW_TITLE = "Уничтожение объекта";
		//текст
		public static string TXT_DESTROY_CONFIRM = "Вы действительно хотите уничтожить {1} ?";

		// Moving building to warehouse
		public static string TXT_MOVE_TO_WARHOUSE_WINDOW_TITLE = "Перемещение на склад";
		/// <summary>
		/// {1} and {2} sit with no space between them, so any second value must carry its own
		/// leading space to stay readable.
		/// </summary>
		public static string TXT_MOVE_TO_WARHOUSE_CONFIRM = "Вы действительно хотите переместить на склад {1}{2}?";
		/// <summary>
		/// Its own {1} is filled separately from the confirm template above. The result has no
		/// leading space.
		/// </summary>
		public static string TXT_MOVE_TO_WARHOUSE_CONFIRM_2 = "за {1} топлива";

		//FortuneWheelWindow
		//  Заголовок
		public static string TXT_FORTUNE_WHEEL_TITLE = "Колесо фортуны";

		//LevelUpWindow
		public static string TXT_LEVEL_UP_WINDOW_TITLE = "НОВЫЙ УРОВЕНЬ!";
		/// <summary>
		/// TXT_LEVEL_UP_TEXT1 and TEXT2 form one sentence. For level 12, TEXT2 becomes "12-го
		/// уровня!", and that must follow TEXT1 with a space or line break supplied by the display.
		/// </summary>
		public static string TXT_LEVEL_UP_TEXT1 = "Поздравляем ,  вы достигли";
		public static string TXT_LEVEL_UP_TEXT2 = "{1}-го уровня!";
		/// <summary>
		/// Like the trip texts, it ends in two spaces, so an appended reward stays separated from
		/// the word.
		/// </summary>
		public static string TXT_LEVEL_UP_REWARD = "Награда  ";
		public static string TXT_LEVEL_UP_NOW_AVAILABLE = "Теперь доступно";

		//ProductionCapacityWindow
		public static string TXT_PRODUCTION_WINDOW_TITLE = "ПРОИЗВОДСТВО";
		/// <summary>
		/// The production window's buttons. TXT_PRODUCTION_UPGRADE_REQUIRED is the notice shown in
		/// their place when an upgrade is needed.
		/// </summary>
		public static string TXT_PRODUCTION_BTN_PRODUCE = "Произвести";
		public static string TXT_PRODUCTION_UPGRADE_REQUIRED = "Требуется улучшение";
		public static string TXT_PRODUCTION_BTN_UPGRADE = "Улучшить";

		//MissionCompleteWindow
		public static string TXT_MISSION_COMPLETE_WINDOW_TITLE = "ПОЗДРАВЛЯЕМ!";
		/// <summary>
		/// Completion window texts: a title, a subtitle and a reward caption. The reward caption
		/// has no trailing spaces, unlike TXT_LEVEL_UP_REWARD.
		/// </summary>
		public static string TXT_MISSION_COMPLETE_SUBTITLE = "Вы выполнили задание";
		public static string TXT_MISSION_COMPLETE_REWARD = "Награда";

		//MissionsListWindow
		public static string TXT_MISSIONS_LIST_WINDOW = "Полный список заданий";
		/// <summary>
		/// Carries no placeholder. Any progress figure has to be appended by the code that shows
		/// it.
		/// </summary>
		public static string TXT_MISSIONS_LIST_PROGRESS_TEXT = "Выполнено задач:";

		//AccelerateDialog
		public static string TXT_BUILDING_SPEEDUP_TITLE = "УСКОРИТЬ СТРОИТЕЛЬСТВО";
		/// <summary>
		/// Separate titles and remaining-time captions for speeding up construction and production.
		/// The caller chooses the pair that fits the case.
		/// </summary>
		public static string TXT_BUILDING_SPEEDUP_PRODUCTION_TITLE = "УСКОРИТЬ ПРОИЗВОДСТВО";
		public static string TXT_BUILDING_SPEEDUP_TIME = "До завершения строительства осталось";
		public static string TXT_BUILDING_SPEEDUP_PRODUCTION_TIME = "До завершения производства осталось";
		public static string TXT_BUILDING_SPEEDUP_PRICE = "Стоимость ускорения";

		//FestivalMissionWindow
		public static string TXT_MISSION_BRIEFING_BTN_SHOW = "Показать";
		/// <summary>
		/// Mission briefing buttons: show, skip and finish.
		/// </summary>
		public static string TXT_MISSION_BRIEFING_BTN_SKIP = "Пропустить";
		public static string TXT_MISSION_BRIEFING_BTN_FINISH = "Завершить";

		//TripsWindow
		public static string TXT_TRIPS_TITLE = "Рейсы";
		/// <summary>
		/// TXT_TRIPS_REWARD and TXT_TRIPS_REQUIRE below end in two spaces so appended values stay
		/// apart. TXT_TRIPS_SEND_BTN shares its default with three other "Отправить" fields.
		/// </summary>
		public static string TXT_TRIPS_SEND_BTN = "Отправить";
		public static string TXT_TRIPS_REWARD = "Награда  ";
		public static string TXT_TRIPS_REQUIRE = "Требуется  ";
		public static string TXT_TRIPS_FOR_VEHICLE_TITLE = "Рейсы для выбранного транспорта";

		//VehiclesWindow
		public static string TXT_VEHICLES_TITLE = "Транспорт";
		/// <summary>
		/// Vehicle window buttons, one per action: send, fuel, load, unload, buy, upgrade.
		/// </summary>
		public static string TXT_VEHICLES_SEND_BTN = "Отправить";
		public static string TXT_VEHICLES_FUEL_BTN = "Заправить";
		public static string TXT_VEHICLES_LOAD_BTN = "Загрузить";
		public static string TXT_VEHICLES_COLLECT_REWARD_BTN = "Разгрузить";
		public static string TXT_VEHICLES_BUY_BTN = "Купить авто";
		/// <summary>
		/// TXT_VEHICLES_BTN_UPGRADE, TXT_PRODUCTION_BTN_UPGRADE and TXT_UPGRADE_BTN share the same
		/// default, but each is a separate field and must be reassigned separately.
		/// </summary>
		public static string TXT_VEHICLES_BTN_UPGRADE = "Улучшить";

		/// <summary>
		/// Title for the car collection window, separate from TXT_COLLECTIONS_TITLE.
		/// </summary>
		public static string TXT_COLLECTION_TITLE = "Моя коллекция автомобилей";

		//UpgradeWindow
		public static string TXT_UPGRADE_TITLE = "Улучшение";
		/// <summary>
		/// The default upgrade description. The fields after it give building-specific descriptions
		/// for the city hall, office, garage, terminal and emergency services.
		/// </summary>
		public static string TXT_UPGRADE_TEXT = "Увеличивает ассортимент продукции.";
		public static string TXT_UPGRADE_CITY_HALL_TEXT = "Вы сможете построить еще больше жилых домов.";
		public static string TXT_UPGRADE_OFFICE_BUILDING_TEXT = "Вы сможете построить еще больше коммерческих зданий.";
		public static string TXT_UPGRADE_GARAGE_TEXT = "Дополнительные места для автомобилей.";
		public static string TXT_UPGRADE_TERMINAL_TEXT = "Дополнительные места для автобусов.";
		public static string TXT_UPGRADE_POLICE_STATION_TEXT = "Больше места для патрульных машин.";
		public static string TXT_UPGRADE_FIRE_STATION_TEXT = "Больше места для пожарных машин.";
		public static string TXT_UPGRADE_EMERGENCY_TEXT = "Больше места для машин скорой помощи.";
		// подробные инструкции выдаются для каждой электростанции. Поэтому предусмотрен только общий объект
		public static string TXT_UPGRADE_ELECTRICAL_BUILDINGS_TEXT = "Дополнительная энергия для развития города.";
		// подробные инструкции выдаются для каждого склада. Поэтому предусмотрен только общий объект
		public static string TXT_UPGRADE_WAREHOUSE_TEXT = "Дополнительное место для хранения товаров.";
		// подробные инструкции выдаются для каждого типа построек. Поэтому предусмотрен только общий объект
		public static string TXT_UPGRADE_PRODUCE_BUILDINGS_TEXT = "Больше товаров для производства.";
		/// <summary>
		/// Mill, greenhouse and fuel station each have their own upgrade text, unlike the generic
		/// texts just above.
		/// </summary>
		public static string TXT_UPGRADE_MILL_TEXT = "Вы сможете молоть больше муки.";
		public static string TXT_UPGRADE_GREENHOUSE_TEXT = "Новые растения.";
		public static string TXT_UPGRADE_FUEL_STATION_TEXT = "Получайте больше топлива.";
		/// <summary>
		/// Caption for the required level in the upgrade window. It holds no placeholder, so the
		/// level itself is shown apart from it.
		/// </summary>
		public static string TXT_UPGRADE_REQUIRED_LEVEL = "ТРЕБУЕМЫЙ УРОВЕНЬ";
		public static string TXT_UPGRADE_BTN = "Улучшить";
		/// <summary>
		/// The warehouse gets its own upgrade button caption, distinct from TXT_UPGRADE_BTN.
		/// </summary>
		public static string TXT_UPGRADE_WAREHOUSE_BTN = "Улучшить склад";

		//BuyExtensionWindow
		// Длинный заголовок
		public static string TXT_BUY_EXTENSION_TITLE = "КУПИТЬ РАСШИРЕНИЕ?";
		// Текст расширения
		public static string TXT_BUY_EXTENSION_TEXT = string.Empty;
		// Текст кнопки
		public static string TXT_BUY_EXTENSION_BTN = "Купить за";

		//BuyOilWindow
		public static string TXT_BUY_OIL_TITLE = "КУПИТЬ ТОПЛИВО";
		/// <summary>
		/// Title of the oil item inside the oil purchase window, separate from the window title.
		/// </summary>
		public static string TXT_BUY_OIL_ITEM_TITLE = "Топливо";

		// BuyBoostersWindow
		public static string TXT_BUY_BOOSTERS_TITLE = "КУПИТЬ УДОБРЕНИЕ";
		/// <summary>
		/// Item caption for the booster purchase window.
		/// </summary>
		public static string TXT_BUY_BOOSTERS_ITEM_TITLE = "Удобрение";

		//SendGiftWindow
		public static string TXT_SEND_GIFT_TITLE = "ОТПРАВИТЬ ПОДАРОК";
		public static string TXT_SEND_GIFT_BTN_SEND = "Отправить";
		/// <summary>
		/// The \n starts the second sentence on a new line. The text ends at "через" with no
		/// placeholder, so any remaining time is shown outside it.
		/// </summary>
		public static string TXT_SEND_GIFT_CANT_FREE_GIFTS = "Вы уже отправляли сегодня этому другу бесплатный подарок. \nСледующий бесплатный подарок можно отправить через";
		public static string TXT_SEND_GIFT_CANT_FREE_GIFTS_PREMIUM = "Так же можете воспользоваться возможностью отправить подарки за банкноты";
		public static string TXT_SEND_GIFT_PREMIUM_GIFTS_BUTTON = "Подарки за банкноты";
		public static string TXT_SEND_GIFT_RESTART_GAME = "Перезагрузите страницу с игрой";
		//строка
		public static string TXT_SEND_GIFT_FREE_GIFTS_TIMER = "Бесплатный подарок через";
		/// <summary>
		/// Tab captions for free and premium gifts.
		/// </summary>
		public static string TXT_SEND_GIFT_TAB_FREE = "Бесплатные подарки";
		public static string TXT_SEND_GIFT_TAB_PAID = "Премиумные подарки";

		//NotificationsWindow
		public static string TXT_NOTIFICATIONS_TITLE = "СООБЩЕНИЯ";
		/// <summary>
		/// Notification window buttons: thank back and give a gift.
		/// </summary>
		public static string TXT_NOTIFICATIONS_SEND_BACK = "Отблагодарить";
		public static string TXT_NOTIFICATIONS_SEND_GIFT = "Подарить";
		//строка
		public static string TXT_NOTIFICATIONS_ACTION_GIFT = "шлёт тебе подарок";
		/// <summary>
		/// Action phrases for notifications. Several start in lower case, so they read as sentence
		/// endings after a friend's name shown elsewhere.
		/// </summary>
		public static string TXT_NOTIFICATIONS_ACTION_GIFTSENT = "Ваш подарок отправлен";
		public static string TXT_NOTIFICATIONS_INVITE_BONUS = "бонус за приглашение";
		public static string TXT_NOTIFICATIONS_WAKE_BONUS = "бонус за возвращение";
		public static string TXT_NOTIFICATIONS_ASK_ITEM = "просит у тебя предмет";
		/// <summary>
		/// First half of a split error. TXT_NOTIFICATIONS_REQUEST_ERROR_2 holds the rest.
		/// </summary>
		public static string TXT_NOTIFICATIONS_REQUEST_ERROR_1 = "Вы уже отправляли помощь";
		public static string TXT_NOTIFICATIONS_REQUEST_ERROR_2 = "этому другу";
		/// <summary>
		/// Two lines through \n. The field name is used exactly as spelled.
		/// </summary>
		public static string TXT_NOTIFICATIONS_REQUSET_TIMER = "Помощь другу \nбудет доступна через";

		//BonusWindow
		public static string TXT_BONUS_TITLE = "Бонус";
		/// <summary>
		/// Five bonus tasks, each in its own numbered field. The description below states its
		/// reward amounts as literal text.
		/// </summary>
		public static string TXT_BONUS_OPTION1 = "Установи игру";
		public static string TXT_BONUS_OPTION2 = "Установи статус";
		public static string TXT_BONUS_OPTION3 = "Вступи в группу";
		public static string TXT_BONUS_OPTION4 = "Пригласи 5 друзей";
		public static string TXT_BONUS_OPTION5 = "Нажми Нравится и Класс";
		public static string TXT_BONUS_TAKE = "Забрать бонус";
		/// <summary>
		/// The amounts 100 and 10 are part of the wording, not values taken from elsewhere, so they
		/// change only when this text is reassigned.
		/// </summary>
		public static string TXT_BONUS_DESCRIPTION = "Выполни все задания и получи 100 монет и 10 канистр с топливом";

		//DailyBonusWindow
		public static string TXT_DAILY_BONUS_TITLE = "Ежедневный бонус";
		/// <summary>
		/// Daily bonus window texts. The relative day words "сегодня" and "завтра" are separate
		/// fields.
		/// </summary>
		public static string TXT_DAILY_BONUS_DESCRIPTION = "Заходите в игру каждый день ,  и ваш ежедневный подарок будет все лучше!";
		public static string TXT_DAILY_BONUS_BTN_TAKE = "Получить";
		public static string TXT_DAILY_BONUS_TODAY = "сегодня";
		public static string TXT_DAILY_BONUS_TOMORROW = "завтра";
		/// <summary>
		/// Day labels exist for days 1 to 5 only, one field each. Nothing here covers a sixth day.
		/// </summary>
		public static string TXT_DAILY_DAY_1 = "1 день";
		public static string TXT_DAILY_DAY_2 = "2 день";
		public static string TXT_DAILY_DAY_3 = "3 день";
		public static string TXT_DAILY_DAY_4 = "4 день";
		public static string TXT_DAILY_DAY_5 = "5 день";

		//DiscountWindow
		public static string TXT_TIME_TILL_ACTION_END = "ДО КОНЦА АКЦИИ ОСТАЛОСЬ";
		/// <summary>
		/// Title of the discount window. The countdown caption above it is a separate field.
		/// </summary>
		public static string TXT_DISCOUNT_WINDOW_TITLE = "РАСПРОДАЖА!";

		//FinishBuildingWindow
		public static string TXT_FINISH_BUILDING_TITLE = "Завершить строительство";
		/// <summary>
		/// Finish building window: a title and a button.
		/// </summary>
		public static string TXT_FINISH_BUILDING_BUTTON = "Завершить";

		//RefillBuildingWindow
		public static string TXT_REFILL_BUILDING_TITLE = "Требуются товары";
		/// <summary>
		/// Refill window: a title and a button. The button shares the default "Отправить" with
		/// other send buttons.
		/// </summary>
		public static string TXT_REFILL_BUILDING_BUTTON = "Отправить";

		//CollectionsWindow
		// Окно базы знаний
		public static string TXT_COLLECTIONS_TITLE = "КОЛЛЕКЦИИ";
		/// <summary>
		/// Collections window caption for selling.
		/// </summary>
		public static string TXT_COLLECTIONS_SALE = "Продать";
		public static string TXT_COLLECTIONS_DISABLE_WARNING = "Внимание! 15 ноября коллекции будут отключены. Обменяйте собранные коллекции, чтобы получить бонусы";

		//RecycleWindow
		// Окно переработки вещей
		public static string TXT_RECYCLE_TITLE = "Быстрая продажа";
		/// <summary>
		/// Quick-sale window buttons: sell one and sell all.
		/// </summary>
		public static string TXT_RECYCLE_BTN_SELL = "Продать";
		public static string TXT_RECYCLE_BTN_SELL_ALL = "Продать все";

		//StatisticsWindow
		public static string TXT_STATISTICS_EARNINGS_MAX = "Максимальная прибыль в сутки";
		/// <summary>
		/// Statistics window labels. The matching tooltip fields above start without text.
		/// </summary>
		public static string TXT_STATISTICS_EARNINGS_PREV = "Прибыль за предыдущий день";
		public static string TXT_STATISTICS_BEAUTIFUL_BONUS = "Текущий бонус за уют в городе";
		public static string TXT_STATISTICS_BEAUTIFUL_BONUS_TODAY = "Бонус за уют в городе на сегодня в монетах";

		//PackagingWindow
		public static string TXT_PACKAGING_TITLE = "УПАКОВКА";
		/// <summary>
		/// Packaging window: labels for the two lists, a help line and the pack button.
		/// </summary>
		public static string TXT_PACKAGING_WAREHOUSE_TITLE = "Предметы на складе:";
		public static string TXT_PACKAGING_CONTAINER_TITLE = "Предметы в контейнере:";
		public static string TXT_PACKAGING_HELP = "Переместите достаточное количество предметов в контейнер и нажмите кнопку Упаковать.";
		public static string TXT_PACKAGING_BUTTON = "Упаковать";

		//OtherInfoWindow
		public static string TXT_CURR_FARM_OWNER = "Владелец этой  фермы {1}";

		// Adv Extension
		public static string TXT_BTN_SHARE = "Рассказать";
		/// <summary>
		/// Share button caption and a visit link caption.
		/// </summary>
		public static string TXT_SHARE_VISIT_ECO_FARM = "Посетить Эко Ферму";

		//Виральный текст
		public static string TXT_SHARE_GIFT_NOTIFICATION = "Вот тебе {1}! {2}.";
		/// <summary>
		/// Titles for share posts. TXT_SHARE_GIFT_NOTIFICATION above uses two placeholders, {1} and
		/// {2}.
		/// </summary>
		public static string TXT_SHARE_TITLE_NEW_SHIP = "Новый корабль!";
		public static string TXT_SHARE_TITLE_NEW_VEHICLE = "Ура! Новый автомобиль!";
		public static string TXT_SHARE_I_DISCOVERED_NEW_VEHICLE = "Теперь в моем гараже  есть {1}";
		public static string TXT_SHARE_TITLE_MISSION_COMPLETE = "Задание выполнено!";
		public static string TXT_SHARE_TITLE_LEVEL_UP = "Новый уровень!";

		/// <summary>
		/// Six alternative texts, indexed 0 to 5. Indexes 0, 1 and 5 use {1}, index 4 uses {1}, {2}
		/// and {3}, and indexes 2 and 3 use none. A filler must cope with templates that ignore its
		/// arguments. The list is built once, during type initialisation.
		/// </summary>
		public static Vector<string> TXT_SHARE_LEVEL_UP = new Vector<string>(new string[]
			{
				"Я теперь агро-бизнесмен {1} уровня. Скоро буду овощным магнатом!   ) ",
				"У меня уже {1} уровень ,  не отставай  )",
				"Новый уровень ,  новые возможности ,  новые связи. Присоединяйся!",
				"У нас товар ,  у вас - купец. Это я про помидоры ,  а вы что подумали?   ) ",
				"Новый  уровень {1}. Теперь могу купить {2} ,  или например {3}. А ты что сидишь?",
				"Мой товарооборот все выше! Теперь {1}-го уроовня   ) "
			}
		);

		/// <summary>
		/// Six alternatives. Every entry except index 4 uses {1}, so a mission name passed for
		/// index 4 does not appear in the text.
		/// </summary>
		public static Vector<string> TXT_SHARE_MISSION = new Vector<string>(new string[]
			{
				"Ух ты! Задание {1} оказалось мне по плечу!",
				"{1}... я справлюсь!",
				"Это было очень прикольное задание ,  {1}!",
				"Эко-Ферма порадовала интересным заданием {1}. Такого интересного еще не было!",
				"Мой аграрный бизнес идет в гору ,  задачи все более трудные!",
				"{1}. Выполнено. Ура-ура!) "
			}
		);

		/// <summary>
		/// Six alternatives, none with placeholders, so they can be shown without any formatting.
		/// </summary>
		public static Vector<string> TXT_SHARE_ON_START = new Vector<string>(new string[]
			{
				"Я люблю свою Эко-Ферму   ) ",
				"У меня самая лучшая ферма во вселенной!",
				"Отгружаю эко-продукцию на продажу. Просьба не беспокоить   ) ",
				"Сегодня ужинаю с мэром!!! На ужин - продукция собственного производства.",
				"Кризис мне нипочем ,  в кризис я… огурцом!   ) ",
				"Что может быть вкуснее экологических продуктов? Только СВОИ эко-продукты   ) "
			}
		);

		/// <summary>
		/// Only four alternatives, none with placeholders. An index chosen here must stay below
		/// four, not six as in the lists above.
		/// </summary>
		public static Vector<string> TXT_SHARE_TAKE_FRIEND_BONUS = new Vector<string>(new string[]
			{
				"Можно взять у тебя немного монет? Спасибо!   ) ",
				"Займу у тебя немного монет ,  зайдешь в игру - отдам!",
				"Дай немного монеток ,  пожалуйста!",
				"Заходи в игру ,  я твой должник   ) "
			}
		);

		/// <summary>
		/// Default status text for the bonus mission, a single sentence with no placeholder.
		/// </summary>
		public static string TXT_SHARE_BONUS_MISSION_STATUS = "Построй свою Эко Ферму. Давай вместе победим кризис!";

		//Приглашения друзей
		public static string TXT_REQUEST_INVITE_FRIEND = "Заходи в Эко Ферму!";

		//Просьба предмета у друзей
		public static string TXT_REQUEST_ASK_ITEM = "Мне нужен предмет {1}! Пожалуйста помоги!";

		//PurchaseCompleteWindow

		// Заголовок
		public static string TXT_PURCHASE_COMPLETE_TITLE = "ПОЗДРАВЛЯЕМ!";
		// Текст
		//  Текст
		public static string TXT_PURCHASE_COMPLETE_TEXT1 = "Вы приобрели";
		//  Скидка
		public static string TXT_PURCHASE_COMPLETE_TEXT2 = "Скидка составила";
		/// <summary>
		/// Three closing lines for the purchase window, alongside the title and two lead-in texts
		/// above.
		/// </summary>
		public static string TXT_PURCHASE_COMPLETE_COUPONS = "Собирайте купоны ,  следите за акциями и скидками!";
		public static string TXT_PURCHASE_COMPLETE_THANKYOU = "Вы сделали очень выгодное приобретение! Желаем приятной игры!";
		public static string TXT_PURCHASE_COMPLETE_THANK = "Спасибо за покупку!";
		// Кнопка OK
		public static string TXT_PURCHASE_COMPLETE_BTN = "OK";

		//BonusLink Window
		public static string TXT_BONUS_LINK_TEXT1 = "Вы получили";
		/// <summary>
		/// Bonus link window texts, covering the thank-you, the already-received case, the error
		/// case and the claim button.
		/// </summary>
		public static string TXT_BONUS_LINK_THANK = "Спасибо за участие!";
		public static string TXT_BONUS_LINK_DESCRIPTION = "Какое-то описание";
		public static string TXT_BONUS_LINK_HAS_BEEN_RECEIVED = "Нельзя получить бонус повторно!";
		public static string TXT_BONUS_LINK_ERROR = "Невозможно получить бонус по ссылке!";
		public static string TXT_BONUS_LINK_BUTTON_OK = "Забрать награду";

		//Pending Bonus Window
		//  Стандартное описание
		public static string TXT_PENDING_BONUS_DEFAULT_DESCRIPTION = "Следите за новостями в официальной группе игры ,  чтобы не пропустить новые события!";
		//  Стандартное завершение
		public static string TXT_PENDING_BONUS_DEFAULT_AFTERWORD = "Играйте вместе с друзьями!";
		// Кнопка OK
		public static string TXT_PENDING_BONUS_DEFAULT_BUTTON_OK = "Забрать бонус";

		// Технические проблемы
		// Заголовок
		public static string TXT_PENDING_BONUS_SORRY_TITLE = "ТЕХНИЧЕСКИЕ ПРОБЛЕМЫ";
		// Текст
		// Стандартное описание
		public static string TXT_PENDING_BONUS_SORRY_DESCRIPTION = "Приносим извинения за возможные технические проблемы в игре.";
		// Стандартное завершение
		public static string TXT_PENDING_BONUS_SORRY_AFTERWORD = "Спасибо за терпение!";

		// Победа в конкурсе
		// Заголовок
		public static string TXT_PENDING_BONUS_VICTORY_TITLE = "ПОБЕДА В КОНКУРСЕ";
		// Текст
		// Стандартное описание
		public static string TXT_PENDING_BONUS_VICTORY_DESCRIPTION = "Поздравляем с победой! Не забывайте заходить в группу игры ,  чтобы не пропустить новые конкурсы.";
		// Стандартное завершение
		public static string TXT_PENDING_BONUS_VICTORY_AFTERWORD = "Желаем удачи!";

		// Бонус за приглашение
		// Заголовок
		public static string TXT_PENDING_BONUS_FRIENDINVITE_TITLE = "БОНУС ЗА ПРИГЛАШЕНИЕ";
		// Текст
		// Стандартное описание
		public static string TXT_PENDING_BONUS_FRIENDINVITE_DESCRIPTION = "Приглашайте новых друзей ,  чтобы получить еще больше бонусов.";
		// Стандартное завершение
		public static string TXT_PENDING_BONUS_FRIENDINVITE_AFTERWORD = "Вместе веселее!";

		// Бонус за воозвращение друга
		// Заголовок
		public static string TXT_PENDING_BONUS_FRIENDWAKE_TITLE = "ДРУГ ВЕРНУЛСЯ В ИГРУ";
		// Текст
		// Стандартное описание
		public static string TXT_PENDING_BONUS_FRIENDWAKE_DESCRIPTION = "Вы помогли другу вернуться в игру!";
		// Стандартное завершение
		public static string TXT_PENDING_BONUS_FRIENDWAKE_AFTERWORD = "Играйте вместе с друзьями!";

		// Бонус за воозвращение
		// Заголовок
		public static string TXT_PENDING_BONUS_SELFRETURN_TITLE = "С ВОЗВРАЩЕНИЕМ!";
		// Текст
		// Стандартное описание
		public static string TXT_PENDING_BONUS_SELFRETURN_DESCRIPTION = "Мы очень рады ,  что вы вернулись. Мы приготовили для вас подарок!";
		// Стандартное завершение
		public static string TXT_PENDING_BONUS_SELFRETURN_AFTERWORD = "Добро пожаловать!";

		// Всплывающие подсказки
		/** string */
		public static string TXT_NO_POPULATION = "Не хватает свободного населения.\nПострой больше жилых зданий ,  чтобы в город приехали новые жители.";
		/** string */
		public static string TXT_NO_ELECTRICITY = "Не достаточно электроэнергии.\nНеобходимо построить новую электростанцию или модернизировать существующую.";
		/** string */
		public static string TXT_NO_COMMERCE = "Необходимо улучшить офис.";
		/** string */
		public static string TXT_NO_GOVERNMENT = "Необходимо улучшить городскую администрацию.";
		/**  string*/
		public static string TXT_NO_NEAREST_ROAD = "Для полноценного функционирования этого здания ,  постройте рядом дорогу связанную с трассой.";
		/**  string*/
		public static string TXT_NO_VEHICLE_OF_THAT_TYPE = "У тебя нет автомобиля нужного типа ,  но ты можешь купить его в магазине.";
		/**  string*/
		public static string TXT_NO_RESOURCES = "Недостаточно ресурсов";
		/** string */
		public static string TXT_NO_LEVEL = "Будет доступно на уровне {1}";
		/**  string*/
		public static string TXT_LIMIT_VEHICLES_OF_ONE_TYPE = "Достигнут лимит количества автомобилей этого типа.";
		/**  string*/
		public static string TXT_NO_GARAGE_CAPACITY = "В гараже нет свободных мест. Нужно построить еще один гараж или улучшить существующий.";
		/**  string*/
		public static string TXT_NO_TAXI_CAPACITY = "В таксопарке нет свободных мест. Нужно построить еще один таксопарк или улучшить существующий.";
		/**  string*/
		public static string TXT_NO_TERMINAL_CAPACITY = "В терминале нет свободных мест. Нужно построить еще один терминал или улучшить существующий.";
		/**  string*/
		public static string TXT_NO_SCHOOL_CAPACITY = "В гараже школы или детского сада нет свободных мест. Нужно построить еще одну школу или улучшить существующую.";
		/** string */
		public static string TXT_NO_FIRE_CAPACITY = "В противопожарном департаменте нет свободных мест. Нужно построить еще один департамент или улучшить существующий.";
		/**  string*/
		public static string TXT_NO_POLICE_CAPACITY = "В полицейском управлении нет свободных мест. Нужно построить еще один управление или улучшить существующее.";
		/**  string*/
		public static string TXT_NO_AMBULANCE_CAPACITY = "В отделении скорой помощи нет свободных мест. Нужно построить еще один отделение или улучшить существующее.";
		/**  string*/
		public static string TXT_NO_RECYCLE_CAPACITY = "Необходимо улучшить офис очистительной компании";
		/**  string*/
		public static string TXT_NO_ENOUGH_SPACE_NEAR_THE_GARAGE = "Не могу проехать. Освободи место перед гаражом.";
		/**  string*/
		public static string TXT_LIMIT_BUIULDINGS_OF_ONE_TYPE = "Достигнут лимит количества строений этого типа.";
		/**  string*/
		public static string TXT_NO_WAREHOUSE_CAPACITY = "На складе совсем не осталось свободного места под этот продукт. Нужно освободить место или улучшить здание.";
		/**  string*/
		public static string TXT_NO_WAREHOUSE2_CAPACITY = "На складе для полевых объектов не хвататет свободного места. Нужно освободить место.";
		/**  string*/
		public static string TXT_NO_WAREHOUSE2_BUILDING = "Нужно построить склад для зданий.";
		/**  string*/
		public static string TXT_PATH_NOT_FOUND = "Не могу найти дорогу соединенную с трассой.";
		/**  string*/
		public static string TXT_ALL_PRODUCTION_BUILDINGS_BUSY = "Сейчас все здания для производства этого продукта заняты.";
		/**  string*/
		public static string TXT_CANT_MOVE_SYSTEM_OBJECT = "Этот объект нельзя перемещать";
		/**  string*/
		public static string TXT_CANT_DESTROY_SYSTEM_OBJECT = "Этот объект нельзя уничтожить";
		/** string */
		public static string TXT_CANT_DESTROY_HOUSE = "Вы не можете снести это жилое здание ,  т.к. некуда расселить жильцов. Сначала постройте больше жилых зданий.";
		/** string */
		public static string TXT_CANT_DESTROY_COMMERCE = "Вы не можете снести эту коммерческую постройку.";
		/** string */
		public static string TXT_CANT_DESTROY_PRODUCE_BUILDING = "Вы не можете снести это производственное здание.";
		/**  string*/
		public static string TXT_ALL_VEHICLES_ON_DUTY = "Сейчас все подходящие автомобили заняты на других рейсах. Но их можно поторопить.";
		/** string */
		public static string TXT_NETWORK_ERROR = "Ошибка сети. Попробуйте зайти позднее.";
		/**  string*/
		public static string TXT_UNKNOWN_ERROR = "Ошибка. Пожалуйста ,  обновите страницу.";
		/** string */
		public static string TXT_PAYMENT_INITIATED = "Ваш способ платежа требует некоторое время для обработки.";
		/**  string*/
		public static string TXT_NEIGHBOR_NOT_REACHED_MIN_LEVEL = "Ваш сосед пока не готов принимать у себя гостей.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_GARAGE_BUILDING = "Для покупки этого автомобиля нужно построить гараж.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_AMBULANCE_BUILDING = "Для покупки этого автомобиля нужно построить станцию скорой помощи.";
		/** string */
		public static string TXT_FOR_BUY_CAR_NEED_POLICE_BUILDING = "Для покупки этого автомобиля нужно построить полицейское управление.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_FIRE_DEPT_BUILDING = "Для покупки этого автомобиля нужно построить пожарную станцию.";
		/** string */
		public static string TXT_FOR_BUY_CAR_NEED_TAXI_BUILDING = "Для покупки этого автомобиля нужно построить таксопарк.";
		/** string */
		public static string TXT_FOR_BUY_CAR_NEED_TERMINAL_BUILDING = "Для покупки этого автомобиля нужно построить пассажирский терминал.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_SCHOOL_BUILDING = "Для покупки этого автомобиля нужно построить школу.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_KINDERGARDEN_BUILDING = "Для покупки этого автомобиля нужно построить детский сад.";
		/**  string*/
		public static string TXT_FOR_BUY_CAR_NEED_RECYCLE_BUILDING = "Для покупки этого автомобиля нужно построить офис очистительной компании";
		/**  string*/
		public static string TXT_FOR_BUY_SHIP_PORT_REQUIRED = "Для покупки корабля нужно построить порт";
		/**  string*/
		public static string TXT_NO_PORT_CAPACITY = "В порту нет свободного места ,  необходимо его улучшить";
		/**  string*/
		public static string TXT_LIMIT_SHIPS_OF_ONE_TYPE = "Достигнут лимит количества кораблей этого типа.";
		/** string */
		public static string TXT_NO_PLACE_ON_FIELD_BUY_EXTENSION = "Не найдено необходимого свободного места для размещения нового объекта. Вам следует купить расширение.";
		/** string */
		public static string TXT_CAR_TYPE_NOT_EQUALS_GARAGE = "Тип транспортного средства не соответствует гаражу!";
		/**  string*/
		public static string TXT_TAGGED_UNIVERSITY_OBJECT = string.Empty;
		/**  string*/
		public static string TXT_TAGGED_UNIVERSITY_SECTOR = string.Empty;
		/**  string*/
		public static string TXT_TAGGED_CITY_PARK_OBJECT = string.Empty;
		/**  string*/
		public static string TXT_TAGGED_CITY_PARK_SECTOR = string.Empty;
		/**  string*/
		public static string TXT_CANT_PLACE_OBJECT = "Место занято, попробуйте перенести объект на свободное место и попробовать снова!";
		/**  string*/
		public static string TXT_CANT_PLACE_OBJECT_EXT = "Поле для строительства заблокировано! Попробуйте разблокировать поле, затем установить объект или переместите его на свободное место на открытых территориях!";

		/// <summary>
		/// NPC name parts. The last name field has no default text.
		/// </summary>
		public static string TXT_NPC001_FIRST_NAME = "Джеймс";
		public static string TXT_NPC001_LAST_NAME = string.Empty;

		//Ограничения
		//  Городской парк
		public static string TXT_CITY_PARK_LOCKED = "Необходимо выполнить задание.";

		/// <summary>
		/// Message body for asking a friend to return. It holds no placeholder.
		/// </summary>
		public static string TXT_WAKE_FRIEND = "Возвращайся! Мне нужна твоя помощь в Эко Ферме.";

		/// <summary>
		/// Caption for the button that launches something outside the game.
		/// </summary>
		public static string TXT_BTN_LAUNCH_EXTERNAL = "Запустить";

		/// <summary>
		/// Ends with a space, so text appended directly stays separated. Followed by TXT_RECONNECT,
		/// it reads "...разорвано. Пожалуйста, проверьте...".
		/// </summary>
		public static string TXT_CONNECTION_LOST = "Соединение с сервером было разорвано. ";
		public static string TXT_RECONNECT = "Пожалуйста, проверьте подключение и попробуйте снова.";
		/// <summary>
		/// Ends with a colon and a space, so an error message appended after it reads as "Возникла
		/// ошибка: " followed by that message.
		/// </summary>
		public static string TXT_ERROR_SUBTITLE = "Возникла ошибка: ";
		/// <summary>
		/// Title for the lost-connection window. The subtitle and body are separate fields.
		/// </summary>
		public static string TXT_ERROR_TITLE = "Потеряно соединение";

		#region 	ADDITIONAL TEXTS

		// Окно Facebook-прогресса, в котором подтверждается его применение
		public static string TXT_FACEBOOK_PROGRESS_TITLE = "Найден прогресс Facebook";
		/// <summary>
		/// Confirmation text for the Facebook progress window. It asks a yes-or-no question, with
		/// no placeholder.
		/// </summary>
		public static string TXT_FACEBOOK_PROGRESS_TEXT = "У вас есть сохраненный прогресс на Facebook, при подключении именно он будет использован, вместо прогресса на гостевом аккаунте. Подключить Facebook?";
		
		// Окно друзей в меню
		public static string TXT_FRIENDS_WINDOW_TITLE = "Друзья";
		/// <summary>
		/// The friends window title and its Facebook invite button.
		/// </summary>
		public static string TXT_FRIENDS_WINDOW_BTN_INVITE = "Пригласить друга с Facebook";
		// Окно подтверждения выхода из аккаунта
		public static string TXT_LOGOUT_TITLE = "Выйти из аккаунта";
		/// <summary>
		/// Logout confirmation text. Its title and the exit-game pair below are separate fields.
		/// </summary>
		public static string TXT_LOGOUT_TEXT = "Вы действительно хотите выйти из аккаунта?";
		// Окно подтверждения выхода из игры
		public static string TXT_EXIT_TITLE = "Выйти из игры";
		/// <summary>
		/// Exit confirmation text, paired with TXT_EXIT_TITLE.
		/// </summary>
		public static string TXT_EXIT_TEXT = "Вы действительно хотите выйти из игры?";
		// Окно настроек // заголовок
		public static string TXT_SETTINGS_TITLE = "Настройки";
		// Кнопка сообщества
		public static string TXT_SETTINGS_COMMUNITY = "Сообщество";
		// Кнопка выхода из аккаунта
		public static string TXT_SETTINGS_LOGOUT = "Выйти";
		// Кнопка о поддержке
		public static string TXT_SETTINGS_SUPPORT = "Поддержка";

		// Title для панели зданий
		public static string TXT_BUILDING_PANEL_INTRO = "Выберите объект для редактирования или выйдите из режима редактирования города";
		// Кол-во монет за постройку дороги
		/** строка */ 
		public static string TXT_BUILDING_PANEL_ROAD = "Стоимость дороги ";
		// Кол-во монет за постройку дороги
		public static string TXT_BUILDING_PANEL_ROAD_COINS = " монет";

		// Нет свободной машины для перезагрузки
		public static string TXT_NO_FREE_SPECIAL_TRANSPORT = "Машина занята в другом здании";

		/// <summary>
		/// The infinity sign, a single non-Latin glyph, so the font that shows it must contain that
		/// character.
		/// </summary>
		public static string TXT_FREE_OIL_MODE = "∞";
		/// <summary>
		/// Title for the unlimited fuel window. Its description field has no default text.
		/// </summary>
		public static string TXT_FREE_OIL_WINDOW_TITLE = "Бесконечное топливо";
		public static string TXT_FREE_OIL_WINDOW_DESCRIPTION = string.Empty;

		#endregion
		//  Требуется обновление Игры

		public static string TXT_UPDATE_REQUIRED_TITLE = "Important update";
		/// <summary>
		/// The update prompt defaults to English, unlike most texts here, so it stays English
		/// unless reassigned.
		/// </summary>
		public static string TXT_UPDATE_REQUIRED_MESSAGE = "Please update the app";
	}
}
