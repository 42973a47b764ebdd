/*
 * Level-up popup. Initialize fills the reward row with coins for the level and a fixed money
 * bonus, and lists the newly available items using pooled tiles; Update re-aligns that list every
 * frame. OK, a fader click and Share all end in CloseWindow, which spawns a bonus fly-out for each
 * reward and then closes. Once the window is hidden, it returns itself to the shared window cache
 * for reuse.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.social;
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EcoFarm
{
    public class LevelUpWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField] private Text _rewardsText;
        [SerializeField] private PriceSprite _rewardPriceSprite;
        [SerializeField] private Text _newAvailableItemsText;
        [SerializeField] private LevelUpWindowNewAvailableItem _itemPrefab;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Transform _container;
        [SerializeField] private Transform _cacheContainer;
        [SerializeField] private ButtonWithText _okButton;
        [SerializeField] private ButtonWithText _shareButton;

        private int _level;
        private List<PriceVO> _bonus;
        private Core.Cache<LevelUpWindowNewAvailableItem> _cache;

        private void Awake()
        {
            _okButton.onClick.AddListener(CloseWindow);
            _shareButton.onClick.AddListener(OnShareClick);
        }

        private void Update()
        {
            FixContentPivot();
        }

        public void Initialize(int level)
        {
            // The pool is made once and kept across reuses of this window. Returning everything
            // first clears the tiles left from the previous level.
            if (_cache == null)
                _cache = new Core.Cache<LevelUpWindowNewAvailableItem>(_itemPrefab, _cacheContainer, false, false);
            _cache.ReturnToCacheAll();

            _level = level;

            Title = BigFarmTexts.TXT_LEVEL_UP_WINDOW_TITLE;
            _rewardsText.text = BigFarmTexts.TXT_LEVEL_UP_REWARD;
            _newAvailableItemsText.text = BigFarmTexts.TXT_LEVEL_UP_NOW_AVAILABLE;
            _okButton.Title = BigFarmTexts.TXT_BTN_OK;
            _shareButton.Title = BigFarmTexts.TXT_BTN_SHARE;
            _shareButton.gameObject.SetActive(!BigFarm.instance.guest);
            _shareButton.gameObject.SetActive(false);

            FillRewardBlock(level);
            FillNowAvailableBlock(level);
        }

        private void FillRewardBlock(int level)
        {
            var priceList = new List<PriceVO>
            {
                new PriceVO("item_coin",
                    (uint)BigFarmGlobals.getBonusCoinsForLevelUp(level)),
                new PriceVO("item_money", (uint)BigFarmGlobals.LEVEL_UP_BONUS_MONEY)
            };
            _rewardPriceSprite.Initialize(priceList);
            // GenerateLevelUpBonus reads _bonus by the index of the sprite's elements, so the
            // order of this list is the pairing order.
            _bonus = priceList;
        }

        private void FillNowAvailableBlock(int level)
        {
            var items = Library.instance.GetItemsAvailableAtLevel(level);
            foreach (var libraryItem in items)
            {
                var item = _cache.GetFromCache();
                item.transform.SetParent(_container, false);
                item.Initialize(libraryItem);
            }
        }

        private void FixContentPivot()
        {
            var contentWidth = _container.GetComponent<RectTransform>().rect.width;
            var containerWidth = _scrollRect.viewport.rect.width;

            // Wider content is pivoted on its left edge so scrolling starts at the first item;
            // narrower content is centred in the viewport.
            if (contentWidth > containerWidth)
            {
                _container.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
            }
            else
            {
                _container.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            }
        }

        public void OnShareClick()
        {
            // A guest gets a login prompt instead of a share. Either way the window closes through
            // CloseWindow, and the bonus is granted.
            if (BigFarm.instance.guest)
                BigFarmGUI.instance.openMessageWindow(string.Empty, LocalTexts.LoginText, NPC.SECRETARY, false, null, true);
            else
                SocialManager.instance.socialNetwork.shareLevelUp(_level, null);

            CloseWindow();
        }

        public void beforeWindowShown()
        {
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
            // This instance goes back into the shared cache under the LevelUpWindow prefab, so the
            // next show reuses it with its old state until Initialize resets it.
            Game.Facade.UserInterface.CacheMulti.ReturnToCache<LevelUpWindow>(Core.Singleton<PrefabsList>.Instance.LevelUpWindow, this);
        }

        public void onFaderClick()
        {
            CloseWindow();
        }

        private void CloseWindow()
        {
            // Bonuses are spawned first, from the reward elements' current positions, and only
            // then does the window close.
            GenerateLevelUpBonus();
            OnCloseClick();
        }

        private void GenerateLevelUpBonus()
        {
            for (var i = 0; i < _rewardPriceSprite.Elements.Count; i++)
            {
                var bonusPos = new Vector2(_rewardPriceSprite.Elements[i].transform.position.x,
                    _rewardPriceSprite.Elements[i].transform.position.y);

                // Each reward is sent as its own one-entry vector, so every price flies from its
                // own element's x and y.
                Core.Singleton<BonusManager>.Instance.GenerateBonuses(new Vector<PriceVO>(new PriceVO[]{_bonus[i]}), bonusPos, false, true, 1, true);
            }
        }
    }
}
