/*
 * Drives a bank window with two product panes, one for item_money and one for item_coin, chosen by
 * the resource id passed to Initialize. Initialize prepares both panes and the first-purchase
 * banner. beforeWindowShown decides whether a discount countdown is shown and builds its
 * coroutine, then fires the animator trigger for the chosen pane, whose cards animate 0.2 seconds
 * later. afterWindowShown scrolls the extended pane and starts the countdown, which refreshes the
 * discount once per second until it runs out. afterWindowHidden hides and repositions the panes,
 * then runs the callback given to Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using EcoFarm;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm.data;
using com.evvidor.utils;
using com.evvidor.windows;

namespace EcoFarm
{
    public class BankWindow2 : WindowWithCloseButton, WindowWithActions
    {
        /// <summary>
        /// Invoked from afterWindowHidden after the panes are reset; when null, nothing is called.
        /// </summary>
        private System.Action _closeCallback;

        [SerializeField]
        private BankWindow2Pane _mainPane;
        [SerializeField]
        private BankWindow2Pane _extendedPane;

        [SerializeField]
        private Animator _contentAnimator;

        [SerializeField]
        private RectTransform _timerContainer;
        [SerializeField]
        private Transform _firstBuyOffer;

        [SerializeField]
        private Text _timerTextTitle;
        [SerializeField]
        private Text _timerText;
        [SerializeField]
        private Text _moreOffersText;
        [SerializeField]
        private Text _1stBuyOfferTextLeft;
        [SerializeField]
        private Text _1stBuyOfferTextRight;

        private DiscountVO _discountVo = null;

        private string _resourceId;

        /// <summary>
        /// Built in beforeWindowShown only when a nonzero discount exists and started in
        /// afterWindowShown, so those hooks must run in that order; null means no countdown.
        /// </summary>
        private IEnumerator _timerCoroutine;

        public void Initialize(string resourceId, System.Action callback)
        {
            Title = BigFarmTexts.TXT_BANK_TITLE;

            _closeCallback = callback;

            _mainPane.Initialize();
            _extendedPane.Initialize();

            _mainPane.gameObject.SetActive(resourceId == "item_money");
            _extendedPane.gameObject.SetActive(resourceId == "item_coin");

            _mainPane.gameObject.SetActive(false);
            _extendedPane.gameObject.SetActive(false);

            _resourceId = resourceId;
            _moreOffersText.text = LocalTexts.MoreOffers;

            _firstBuyOffer.gameObject.SetActive(GameController.instance.playerSelf.firstPaymentBonusEnabled);

            string motivationalText = LocalTexts.Offer1stBuy;
            // LocalTexts.Offer1stBuy must contain a '#'. The text before the first '#' goes to the
            // left label and the rest goes to the right, so "A#B" gives "A" and "B". Without a
            // '#', IndexOf returns -1 and Substring throws.
            _1stBuyOfferTextLeft.text = motivationalText.Substring(0, motivationalText.IndexOf("#"));
            _1stBuyOfferTextRight.text = motivationalText.Substring(motivationalText.IndexOf("#") + 1);
		}

        
        /// <summary>
        /// Each second it refetches the discount for _resourceId and shows the time left from
        /// getTimeLeftForDiscount. The loop ends after that value is shown, once the discount is
        /// gone or its timeLeft is no longer positive.
        /// </summary>
        private IEnumerator SecondsTicker()
        {
            do
            {
                yield return new WaitForSeconds(1f);
                _discountVo = GameController.instance.discounts.getDiscount(_resourceId, true);
                SetTimerValue(GameController.instance.discounts.getTimeLeftForDiscount(_discountVo));
            } while ((_discountVo != null) && (_discountVo.timeLeft > 0));

            StopCoroutine(_timerCoroutine);
        }

        public void SetTimerVisibility(bool visible)
        {
            _timerContainer.gameObject.SetActive(visible);
        }

        public void SetTimerValue(int timeLeft)
        {
            _timerText.text = Utils.secondsLeftToHuman(timeLeft);
        }

        public void beforeWindowShown()
        {
            _discountVo = GameController.instance.discounts.getDiscount("item_money", true);
            int discountValue = _discountVo == null ? 0 : _discountVo.value;
            // The countdown appears only when a discount exists and its value is nonzero; a
            // zero-value discount hides it just as no discount does.
            if ((_discountVo != null) && (discountValue != 0))
            {
                SetTimerVisibility(true);
                SetTimerValue(_discountVo.timeLeft);
                // Only the coroutine object is created here; it starts ticking when
                // afterWindowShown passes it to StartCoroutine.
                _timerCoroutine = SecondsTicker();
            }
            else
            {
                SetTimerVisibility(false);
                _timerCoroutine = null;
            }

            // Only item_money and item_coin fire an animator trigger; any other id leaves the
            // content animator untouched and no cards animate.
            if (_resourceId == "item_money")
            {
                _contentAnimator.SetTrigger("MainShow");
                StartCoroutine(AnimateCardsDelayed("main"));
            }
            if (_resourceId == "item_coin")
            {
                _contentAnimator.SetTrigger("ExtendedShow");
                StartCoroutine(AnimateCardsDelayed("extended"));
            }
        }

        /// <summary>
        /// Waits 0.2 seconds after the pane's show trigger before starting the card animations; any
        /// type other than "main" animates the extended pane.
        /// </summary>
        IEnumerator AnimateCardsDelayed(string type)
        {
            yield return new WaitForSeconds(0.2f);
            if (type == "main")
            {
                StartAnimCardsMain();
            }
            else
            {
                StartAnimCardsExtended();
            }
        }

        public void afterWindowShown()
        {
            // The extended pane's ScrollRect moves to its right end (1) for coins and to its left
            // end (0) otherwise.
            if (_resourceId == "item_coin")
            {
                _extendedPane.ScrollTo(1f);
            }
            else
            {
                _extendedPane.ScrollTo(0f);
            }
            
            if (_timerCoroutine != null)
                StartCoroutine(_timerCoroutine);
            Game.Facade.Analytics.OnBankWindowOpen();
        }

        public void beforeWindowHidden()
        {
            
        }

        public void afterWindowHidden()
        {
            _mainPane.gameObject.SetActive(false);
            _extendedPane.gameObject.SetActive(false);

            // Both panes go back to local x = 1200 and are deactivated before the close callback
            // runs.
            _mainPane.transform.localPosition = new Vector3(1200, 0);
            _extendedPane.transform.localPosition = new Vector3(1200, 0);
            if ((_closeCallback != null))
                _closeCallback();
        }

        public void onFaderClick()
        {
            
        }

        public void OnSwitchPanesClick()
        {
            // Both triggers are set in the same frame, hiding the main pane and showing the
            // extended one; the cards then animate 0.2 seconds later.
            _contentAnimator.SetTrigger("MainHide");
            _contentAnimator.SetTrigger("ExtendedShow");
            StartCoroutine(AnimateCardsDelayed("extended"));
        }

        public void StartAnimCardsMain()
        {
            _mainPane.AnimateCards();
        }

        public void StartAnimCardsExtended()
        {
            _extendedPane.AnimateCards();
        }
    }
}
