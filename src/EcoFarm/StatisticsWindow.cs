/*
 * Shows a statistics window for a selected field object. The window holds a column of icon, label
 * and value rows for the player's earnings, beauty, government, electricity, commerce, population,
 * reputation and experience, plus an upgrade button. Refresh builds the rows from a pooled prefab
 * and fills their values from GameController's playerSelf. Setting gameFieldObject then names the
 * window after the object, enables the upgrade button and fills the same values again. Refresh has
 * to run first, because the row fields stay null until it does. Upgrade clicks and tutorial hooks
 * go through the upgrade checks to GameController and the tutorial arrow.
 */
using UnityEngine;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using com.evvidor.windows;
using EcoFarm.Core;
using libs;
using UnityEngine.UI;

namespace EcoFarm
{
	///<summary>
	/// Окно статистики игрока с возможностью улучшения здания.
	///</summary>
	public class StatisticsWindow : WindowWithCloseButton, com.evvidor.windows.WindowWithActions, IWindowFieldObjectUpgrade
	{
		/// <summary>
		/// Prefab pooled by _cache; each statistic row is an instance of it.
		/// </summary>
		[SerializeField]
		private StatisticsWindowRowElement _statRowElementPrefab;
		/// <summary>
		/// These row references are reassigned on every Refresh and stay null before the first one;
		/// the gameFieldObject setter writes into them.
		/// </summary>
		private StatisticsWindowRowElement _rowEarningsMax = null;
		private StatisticsWindowRowElement _rowtextEarningsPrev = null;
		private StatisticsWindowRowElement _rowtextBeautiful = null;
		private StatisticsWindowRowElement _rowtextBeautifulBonusToday = null;
		private StatisticsWindowRowElement _rowtextGoverment = null;
		private StatisticsWindowRowElement _rowtextElectricity = null;
		private StatisticsWindowRowElement _rowtextCommerce = null;
		private StatisticsWindowRowElement _rowtextPopulation = null;
		private StatisticsWindowRowElement _rowtextReputation = null;
		private StatisticsWindowRowElement _rowtextExperience = null;
		[SerializeField]		
		private Transform _container;
		[SerializeField]		
		private Transform _cacheCont;
		[SerializeField]
		private ButtonWithText _buttonUpgrade;
		/// <summary>
		/// Created lazily on the first Refresh; it keeps pooled rows under _cacheCont while they
		/// are not shown.
		/// </summary>
		private Cache<StatisticsWindowRowElement> _cache = null;


		/// <summary>
		/// Set through gameFieldObject; while it is null, both upgrade checks report no upgrade.
		/// </summary>
		private GameFieldObject _gameFieldObject;


		/// <summary>
		/// Конструктор окна.
		/// </summary>
		public StatisticsWindow()
		{
		}
		/// <summary>
		/// Перерисовка.
		/// </summary>
		
		public void Refresh()
		{
			// Runs on the first call only: builds the pool and sets the button label.
			if (_cache == null)
			{
				_cache = new Cache<StatisticsWindowRowElement>(_statRowElementPrefab, _cacheCont, false, false);
				_buttonUpgrade.Title = com.evvidor.bigfarm.BigFarmTexts.TXT_UPGRADE_BTN;				
			}
			// Rows taken on the previous call go back to the pool before ten rows are taken again
			// below.
			_cache.ReturnToCacheAll();
			Sprite sprite;	
			LibraryItem item;
		
			#region Доход
			item = Library.instance.getItemById("item_coin");
			// SetParent with worldPositionStays false keeps the prefab's local layout, and each
			// row becomes the container's last child, so the order of the regions below is the
			// order on screen.
			_rowEarningsMax = _cache.GetFromCache();
			_rowEarningsMax.transform.SetParent(_container, false);		    
			_rowEarningsMax.SetData(item, com.evvidor.bigfarm.BigFarmTexts.TXT_STATISTICS_EARNINGS_MAX);		

		
			_rowtextEarningsPrev = _cache.GetFromCache();
			_rowtextEarningsPrev.transform.SetParent(_container, false);		    
			_rowtextEarningsPrev.SetData(item, com.evvidor.bigfarm.BigFarmTexts.TXT_STATISTICS_EARNINGS_PREV);				
			#endregion
			#region Красота
			sprite = Res.getGuiSprite("shop_icon6");
			_rowtextBeautiful = _cache.GetFromCache();
			_rowtextBeautiful.transform.SetParent(_container, false);		    
			_rowtextBeautiful.SetData(sprite, com.evvidor.bigfarm.BigFarmTexts.TXT_STATISTICS_BEAUTIFUL_BONUS);

			_rowtextBeautifulBonusToday = _cache.GetFromCache();
			_rowtextBeautifulBonusToday.transform.SetParent(_container, false);		    
			// Uses the coin item from the earnings region, because item is not reassigned until
			// the population region.
			_rowtextBeautifulBonusToday.SetData(item, com.evvidor.bigfarm.BigFarmTexts.TXT_STATISTICS_BEAUTIFUL_BONUS_TODAY);				
			#endregion
			#region Правительство
			sprite = Res.getGuiSprite("shop_icon5");
			_rowtextGoverment = _cache.GetFromCache();
			_rowtextGoverment.transform.SetParent(_container, false);		    
			_rowtextGoverment.SetData(sprite, com.evvidor.bigfarm.BigFarmTexts.TXT_TOOLTIP_GOVERMENT);				
			#endregion
			#region Электроэнергия
			sprite = Res.getGuiSprite("shop_icon5");
			_rowtextElectricity = _cache.GetFromCache();
			_rowtextElectricity.transform.SetParent(_container, false);		    
			_rowtextElectricity.SetData(sprite, com.evvidor.bigfarm.BigFarmTexts.TXT_TOOLTIP_ELECTRICITY);				
			#endregion
			#region Коммерция
			sprite = Res.getGuiSprite("shop_icon9");
			_rowtextCommerce = _cache.GetFromCache();
			_rowtextCommerce.transform.SetParent(_container, false);		    
			_rowtextCommerce.SetData(sprite, com.evvidor.bigfarm.BigFarmTexts.TXT_TOOLTIP_COMMERCE);				
			#endregion
			#region Население
			item = Library.instance.getItemById("item_people");
			_rowtextPopulation = _cache.GetFromCache();
			_rowtextPopulation.transform.SetParent(_container, false);		    
			_rowtextPopulation.SetData(item, com.evvidor.bigfarm.BigFarmTexts.TXT_TOOLTIP_POPULATION);
			#endregion
			#region Репутация
			item = Library.instance.getItemById("item_reputation_points");
			_rowtextReputation = _cache.GetFromCache();
			_rowtextReputation.transform.SetParent(_container, false);		    
			_rowtextReputation.SetData(item, com.evvidor.bigfarm.BigFarmTexts.TXT_TOOLTIP_REPUTATION_LEVEL);
			#endregion
			#region Уровень
			item = Library.instance.getItemById("item_experience");
			_rowtextExperience = _cache.GetFromCache();
			_rowtextExperience.transform.SetParent(_container, false);		    
			// The experience row takes its label from the library item's title rather than from
			// BigFarmTexts.
			_rowtextExperience.SetData(item, item.title);
			#endregion

			_buttonUpgrade.Title = com.evvidor.bigfarm.BigFarmTexts.TXT_UPGRADE_BTN;

			// The same values are filled again by the gameFieldObject setter, so a change to one
			// block belongs in the other too.
			PlayerSelf ps = GameController.instance.playerSelf;
			_rowEarningsMax.CountText = ps.earningsMax.ToString();
			_rowtextEarningsPrev.CountText = ps.earningsPrev.ToString();
			double beautyRatio = GameController.instance.calcBeautyRatio();
			uint beautyBonusToday = GameController.instance.calcBeautyBonus();			
			// The cast truncates rather than rounds: a ratio of 0.257 gives 25.7 and shows as 25%.
			_rowtextBeautiful.CountText = ((uint)(beautyRatio*100)).ToString() + "%";
			// The displayed bonus is one less than calcBeautyBonus returns; for example, 3 shows
			// as 2.
			_rowtextBeautifulBonusToday.CountText = (beautyBonusToday-1).ToString();
			// Resource rows show consumption before production, for example 4 / 6.
			_rowtextGoverment.CountText = ps.government.consume + " / " + ps.government.produce;
			_rowtextElectricity.CountText = ps.electricity.consume + " / " + ps.electricity.produce;
			_rowtextCommerce.CountText = ps.commerce.consume + " / " + ps.commerce.produce;
			_rowtextPopulation.CountText = ps.population.consume + " / " + ps.population.produce;
			_rowtextReputation.CountText = ps.reputation.ToString();
			_rowtextExperience.CountText = ps.experience.ToString();
		}

		#region IWindowFieldObjectUpgrade implementation

		public GameFieldObject gameFieldObject 
		{
			get	
			{
				return _gameFieldObject;
			}
			set 
			{				
				_gameFieldObject = value;
				// value must not be null, since its libraryItem is read at once; the window title
				// becomes that item's title.
				this.Title = _gameFieldObject.libraryItem.title				;				
				// The button is enabled only when the object's library item has a child_id to
				// upgrade to, whatever the building state.
				_buttonUpgrade.Interactable = isGameFieldObjectCanUpgrade();
				PlayerSelf ps = GameController.instance.playerSelf;
				// Writes into the rows created by the last Refresh, which must already have run.
				_rowEarningsMax.CountText = ps.earningsMax.ToString();
				_rowtextEarningsPrev.CountText = ps.earningsPrev.ToString();
				double beautyRatio = GameController.instance.calcBeautyRatio();
				uint beautyBonusToday = GameController.instance.calcBeautyBonus();			
				_rowtextBeautiful.CountText = ((uint)(beautyRatio*100)).ToString() + "%";
				_rowtextBeautifulBonusToday.CountText = (beautyBonusToday-1).ToString();
				_rowtextGoverment.CountText = ps.government.consume + " / " + ps.government.produce;
				_rowtextElectricity.CountText = ps.electricity.consume + " / " + ps.electricity.produce;
				_rowtextCommerce.CountText = ps.commerce.consume + " / " + ps.commerce.produce;
				_rowtextPopulation.CountText = ps.population.consume + " / " + ps.population.produce;
				_rowtextReputation.CountText = ps.reputation.ToString();
				_rowtextExperience.CountText = ps.experience.ToString();
			}
		}
			


		/// <summary>
		/// True when no object is bound, when the building is constructing, upgrading or creating,
		/// or when its library item has no child_id.
		/// </summary>
		public bool isGameFieldObjectBusy() 
		{
			return (_gameFieldObject == null ||
				_gameFieldObject.buildingData.state == BuildingState.Constructing ||
				_gameFieldObject.buildingData.state == BuildingState.Upgrading ||
				_gameFieldObject.buildingData.state == BuildingState.Creating ||
				(_gameFieldObject.libraryItem.child_id == null) );
		}
		
		/// <summary>
		/// Может ли быть объект улучшен
		/// </summary>	
		public bool isGameFieldObjectCanUpgrade() 
		{
			// Разрешить по любому улучшение, если даже здание строиться
			return (_gameFieldObject != null && _gameFieldObject.libraryItem.child_id != null);
		}
			
		/// <summary>
		/// Repeats the upgrade check, so a click with no bound object or no child_id does nothing.
		/// </summary>
		public void handlerUpgradeClick()
		{
			if (isGameFieldObjectCanUpgrade())
			{
				GameController.instance.onUpgradeBuildingClicked(_gameFieldObject);
			}
		}
		
		public void beforeWindowShown ()
		{			

		}
		
		public void afterWindowShown ()
		{
			// Updates the tutorial arrow's suspended state once the window is visible.
			UserInterface.TutorialArrow.UpdateSuspended();			
		}
		
		public void beforeWindowHidden ()
		{
			// Hiding the window aborts any current tutorial events.
			TutorialManager.AbortCurrentTutorialEvents ();	
	
		}
		
		public void afterWindowHidden ()
		{
			
		}
		
		public void onFaderClick()
		{
			
		}
		

		#endregion

		#region WindowFieldObjectUpgrade implementation

		public GameFieldObject GameFieldObject {
			get {
				return _gameFieldObject;
			}
		}

		/// <summary>
		/// Takes the same path as handlerUpgradeClick.
		/// </summary>
		public void UpgradeClickHandler ()
		{			
			handlerUpgradeClick();
		}

		public void ShowHelpOnUpgradeButton(MissionRequirement requirement, bool obligatory)
		{				
			// Points the tutorial arrow at the upgrade button from the left. It passes the bound
			// object and whether the step is obligatory.
			UserInterface.TutorialArrow.ShowOnGui(requirement, this._buttonUpgrade.gameObject, TutorialArrow.TargetTypeEnum.BuildingUpgradeButton, obligatory, TutorialArrow.RotationEnum.Left, GameFieldObject);
		}

		#endregion
    }
}
