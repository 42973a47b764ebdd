/*
 * Lists what a mission's resource can be exchanged for. The price item comes from the mission's
 * action_object, and Refresh rebuilds one pooled row per matching alternative price and shows the
 * owned amount. A successful exchange calls back into Refresh, so counts and buttons update. After
 * showing, a coroutine updates the mission countdown each second and closes the window at zero.
 * Hiding or reset stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace EcoFarm
{
	public class ExchangeWindow : WindowWithCloseButton, WindowWithActions, IResetable
	{
        [SerializeField]
        private ExchangeWindowItem _itemPrefab;

        [SerializeField]
        private Transform _cacheTransform;

        [SerializeField]
        private Transform _itemsContainer;

        [SerializeField]
        private PriceElement _priceElement;

        [SerializeField]
        private Text _timerText;
        
        [SerializeField]
        private Text _timeLeft;

        private Cache<ExchangeWindowItem> _cache;

        private Mission _mission;
        
        private string _priceItem;

	    public void Initialize(Mission mission)
		{
            // The row pool is created only once and kept across openings. Its rows are reused
            // under the cache transform.
            if (_cache == null)
            {
                _cache = new Cache<ExchangeWindowItem>(_itemPrefab, _cacheTransform, false);
            }
            
            _timeLeft.text = BigFarmTexts.TXT_TIME_LEFT;

            SetExchangeMission(mission);
		}
        
        private void SetExchangeMission(Mission mission)
        {
            _priceItem = mission.action_object;
            // Starts at a count of 0. Refresh overwrites it with the owned amount once the lookup
            // succeeds.
            _priceElement.Initialize(new PriceVO(_priceItem, 0));
            _mission = mission;
            Title = mission.title;
            Refresh();
        }

        private void Refresh()
        {
	        // All rows go back to the pool first, so any early return below leaves an empty list.
	        _cache.ReturnToCacheAll();

	        if (_priceItem == null)
		        return;
	        
	        Dictionary<object, object> args = Library.instance.itemsWithAlterPrices.args;
	        if(!args.ContainsKey(_priceItem)) {
				return;
		    }
	        
	        var items = args[_priceItem] as Vector<LibraryItem>;
	        
	        if (items == null)
		        return;
	        
	        _priceElement.Cnt = GameController.instance.getResourceValue(_priceItem);
            foreach (var item in items.args)
            {
                var priceVOs = item.alterPrices.args;
                foreach (var priceVo in priceVOs)
                {
                    // Only prices paid in this mission's resource get a row. An item with two such
                    // prices gets two rows.
                    if(priceVo.item != _priceItem)continue;
                    ExchangeWindowItem exchangeWindowItem = _cache.GetFromCache();
                    exchangeWindowItem.SetData(item, priceVo, OnExchange);
                    exchangeWindowItem.transform.SetParent(_itemsContainer, false);
                }
            }
        }

        private void OnExchange(ExchangeWindowItem item)
        {
	        Refresh();
        }

        private IEnumerator TimerUpdate()
        {
            while (true)
            {
                var timeLeft = MissionManager.instance.getMissionTimeLeft(_mission);
                _timerText.text = Utils.secondsLeftToHuman(timeLeft);

                // The text is written before the check, so a final 0 is displayed before the
                // window closes. The first update runs at once, not after a second.
                if (timeLeft <= 0)
                {
                    Game.Facade.WindowsManager.CloseWindow();
                    yield break;
                }

                yield return new WaitForSeconds(1);
            }
        }
        
		public void beforeWindowShown()
		{
		}


		public void afterWindowShown()
		{		    
		    StartCoroutine(TimerUpdate());
		}


		public void beforeWindowHidden()
		{
		    StopAllCoroutines();
		}


		public void afterWindowHidden()
		{
		}

		public void onFaderClick()
		{

		}

		public void ResetCoroutine()
		{
		    StopAllCoroutines();
		}
	}

}
