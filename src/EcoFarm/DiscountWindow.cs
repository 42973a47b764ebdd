/*
 * Shows one discount offer. Initialize fills the title, subtitle, sale percentage, new mark, timer
 * and icon from the discount and its library item, and leaves the icon fully transparent. Once the
 * window is shown, it passes the discount to saveShowNews, reveals the icon and plays the content
 * animation. If time remains, it refreshes the countdown every second and closes itself when a
 * personal-duration discount runs out. The timer is stopped before hiding or on reset. The open
 * button closes the window, routes to the shop or bank and raises OpenClick.
 */
using System;
using System.Collections;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.social;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class DiscountWindow : WindowWithCloseButton, WindowWithActions, Discounts.IDiscountWindow, IResetable
	{
        /// <summary>
        /// Raised at the end of OnOpenClick, after the window has closed and any shop or bank
        /// window has opened, with the discount that was on display.
        /// </summary>
        public event Action<DiscountVO> OpenClick;

        [SerializeField]
        private Text _subTitleText;
        
        [SerializeField]
        private NpcImage _npcImage;

        [SerializeField]
        private AssetIcon _assetIcon;

        [SerializeField]
        private Text _timerTextTitle;
        
        [SerializeField]
        private Text _timerText;

        [SerializeField]
        private SaleLabel _saleLabel;

        [SerializeField]
        private NewMark _newMark;

        [SerializeField]
        private ButtonWithText _openButton;

        [SerializeField]
        private Animator _contentAnimator;
        
        private DiscountVO _discount;

        private LibraryItem _libraryItem;

        /// <summary>
        /// Handle of the per-second timer. It is null when no timer runs, so both stop paths can be
        /// called more than once without harm.
        /// </summary>
        private Coroutine _updateCoroutine;
		
		public void Initialize(DiscountVO discount)
		{
		    _discount = discount;
		    _libraryItem = Library.instance.getItemById(_discount.item);
            Title = BigFarmTexts.TXT_DISCOUNT_WINDOW_TITLE;
            _subTitleText.text = _libraryItem.title;
            double currentUnixTimeSeconds = SocialManager.instance.socialNetwork.getSocialFixedUnixTime();
            // The new mark shows only when the item has shop data whose newTill lies later than
            // the social network's current fixed Unix time.
            _newMark.gameObject.SetActive(_libraryItem.shopData != null && _libraryItem.shopData.newTill > currentUnixTimeSeconds);
            _timerTextTitle.text = BigFarmTexts.TXT_TIME_TILL_ACTION_END;
            _openButton.Title = BigFarmTexts.TXT_BTN_OK;
		    // percent stays 0 unless the item has shop data with at least one price entry, or its
		    // id is one of the three listed. In any other case the label reads 0%.
		    double percent = 0;
		    if (_libraryItem.shopData != null)
            {
                for (int priceIndex = 0; priceIndex < _libraryItem.shopData.price.length; priceIndex++)
                {
                    percent = _discount.value;
                    
                } 
            }else if (_libraryItem.id == "item_coin" || _libraryItem.id == "item_money" || _libraryItem.id == "item_extension")

                {
                    percent = _discount.value;
                } 
            
            _npcImage.SetNpc(NPC.MANAGER);
            // The cast to uint truncates the percentage, so a discount value of 25.7 shows as 25%.
            _saleLabel.Text = BigFarmTexts.TXT_SHOP_DISCONT +"\n"+ (uint)percent +"%";
            if (_libraryItem.discountText != null)
            {
                // discountText is split on '|'. With two or more parts, the first part replaces
                // the subtitle with {1} filled in, so 'Save {1}%' with value 20 becomes 'Save
                // 20%'. With fewer parts the item title stays.
                UnityEngine.Array discontText = UnityEngine.Array.Split(_libraryItem.discountText, "|");
                if(discontText.length >= 2 )
                {
                	string subtitle= discontText.shift() as string;
                    _subTitleText.text = subtitle.Replace("{1}", _discount.value.ToString());
                    
                }
            }
            
            // Fills the timer text now, so it is already correct before the coroutine's first
            // one-second wait.
            UpdateTime();

            LoadIcon();
        }

	    private void LoadIcon()
	    {
	    	if(_discount.item == "item_coins"){
				_assetIcon.Load(Singleton<SpritesList>.Instance.CoinsBag);
			}else if(_discount.item == "item_money"){
				_assetIcon.Load(Singleton<SpritesList>.Instance.MoneyBag);
			}else{
				_assetIcon.Load(_libraryItem);
			}
            // The first Image found under the icon is made transparent here and set back to full
            // opacity in afterWindowShown.
            _assetIcon.GetComponentInChildren<Image>().color = new Color(1, 1, 1, 0);
	    }

	    public void beforeWindowShown()
		{
		}

		public void afterWindowShown()
		{
		    GameController.instance.discounts.saveShowNews(_discount);
			// The timer starts only while time is left. An expired discount still gets the single
			// UpdateTime call below.
			if (GameController.instance.discounts.getTimeLeftForDiscount(_discount) > 0)
			{
				_updateCoroutine = StartCoroutine(UpdateCoroutine());
			}
			
		    UpdateTime();
		    _assetIcon.GetComponentInChildren<Image>().color = new Color(1, 1, 1, 1);
            _assetIcon.GetComponentInChildren<Image>().preserveAspect = false;
		    _contentAnimator.SetTrigger("Show");

		}

		public void beforeWindowHidden()
		{
		    if (_updateCoroutine != null)
		    {
                StopCoroutine(_updateCoroutine);
                _updateCoroutine = null;
            }
            
        }

		public void afterWindowHidden()
		{
		}

		public void onFaderClick()
		{
		}

        private IEnumerator UpdateCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                UpdateTime();
            }
        }

	    private void UpdateTime()
	    {
		    int timeLeft = GameController.instance.discounts.getTimeLeftForDiscount(_discount);
		    _timerText.text = Utils.secondsLeftToHuman(timeLeft);
			
		    // Only discounts with a personal duration close the window on expiry. Others keep
		    // showing a zero timer.
		    if (timeLeft <= 0 && _discount.personalDuration > 0)
		    {
			    OnCloseClick();
		    }
	    }

	    public void OnOpenClick()
	    {
		    // The discount is held in a local, so the same value reaches the routing below and the
		    // OpenClick event after the window closes.
		    DiscountVO discount = _discount;
		    OnCloseClick();
		 
		    LibraryItem targetItem = Library.instance.getItemById(discount.item);
		    // Items with shop data open the shop on that item. Otherwise only item_money and
		    // item_coin open the bank. Any other id, or an item not found, opens nothing but still
		    // raises OpenClick.
		    if (targetItem != null)
		    {
                if(targetItem.shopData != null)
                {
                    BigFarmGUI.instance.openShopWindow(targetItem.id);
                }else if(targetItem.id == "item_money"){
                    BigFarmGUI.instance.openBankWindow(false,"item_money");
                }else if(targetItem.id == "item_coin"){
                    BigFarmGUI.instance.openBankWindow(false,"item_coin");
                }
            }
		    
		    if (OpenClick != null) {
				OpenClick(discount);
			}
		}

		/// <summary>
		/// Stops the timer the same way as beforeWindowHidden. The null check makes repeated calls
		/// harmless.
		/// </summary>
		public void ResetCoroutine()
		{
		    if (_updateCoroutine != null)
		    {
                StopCoroutine(_updateCoroutine);
                _updateCoroutine = null;
            }
        }
	}

}
