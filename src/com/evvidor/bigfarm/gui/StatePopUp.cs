/*
 * Builds a status bubble shown over a game object. It adds an optional coloured background and
 * then at most one icon, chosen in this order: player avatar, product library icon, built-in icon.
 * An optional stroke follows. An Animator and a shared highlight effect are attached to the
 * underlying target. Setting visible and flipping fire Animator triggers, while _fliped and
 * _flipStarted track the bubble's state. animationUnfolding calls onComplete at once, so that
 * state changes in the same call. kill detaches each child it created and then removes the bubble
 * from its parent.
 */
using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.transitions;
using libs;
using EcoFarm;
using EcoFarm.Core;
using UnityEngine;

namespace com.evvidor.bigfarm.gui
{
    public class StatePopUp : flash.display.FSprite
	{
        public const int BG_NONE       = 0;
		public const int BG_YELLOW     = 1;
		public const int BG_RED        = 2;
		public const int BG_BLUE       = 3;
        public const int BG_BROWN      = 4;

		public const int ICON_NONE                 = 0;
		public const int ICON_COLLECT              = 1;
		public const int ICON_DIG                  = 2;
		public const int ICON_ENERGY               = 3;
		public const int ICON_FUEL                 = 4;
		public const int ICON_IDLE                 = 5;
		public const int ICON_LOAD                 = 6;
		public const int ICON_OPEN                 = 7;
		public const int ICON_PEOPLES              = 8;
		public const int ICON_ROAD                 = 9;
		public const int ICON_UPGRADE              = 10;
		public const int ICON_EXCLAMATION_MARK     = 11;
		public const int ICON_PERCENTS             = 12;
        /// <summary>
        /// There is no id 13, and ICON_REFILL has no case in getIconSprite, so asking for it logs
        /// an error and adds no icon.
        /// </summary>
        public const int ICON_WAREHOUSE            = 14;
        public const int ICON_CAR                  = 15;
        public const int ICON_REFILL               = 16;

        /// <summary>
        /// Shifts the background, icon and stroke so the bubble's graphics are placed relative to
        /// the sprite's origin.
        /// </summary>
        private const int OFFSET_X = -23;
		private const int OFFSET_Y = -28;
		private const int FLIP_DURATION_FRAMES = 3;

        private int _icon;
        private string _product;
        private string _playerUid;
        /// <summary>
        /// While true, each completed flip toggles _fliped.
        /// </summary>
        private bool _swap = true;
        protected Double _progress;

        private flash.display.DisplayObject _backgroundSprite;
        private flash.display.DisplayObject _fillerSprite;
        private flash.display.DisplayObject _iconSprite;
        private flash.display.DisplayObject _strokeSprite;

        private AvatarLoader _iconAvatar;
        private flash.display.FSprite _iconAvatarMask;

        private bool _flipStarted;
        private int _flipQueue;
        private Tween _flipTween;
        private bool _fliped;
        private Animator _animator;
        private EffectFactoryItem _hilightEffect;

        /// <summary>
        /// Keeps the background id passed to the constructor, BG_NONE included.
        /// </summary>
        public int Background;
        public bool unfoldingStart;

        public StatePopUp(int icon, int bg = BG_YELLOW, int filler = 0, string product = null, string playerUid = null, bool stroke = false)
		{
			this.mouseChildren = false;
            this.Background = bg;
			// BG_NONE adds no background sprite.
			if (bg != BG_NONE)
			{
                _backgroundSprite = getBackgroundSprite(bg);
                _backgroundSprite.x = StatePopUp.OFFSET_X;
                _backgroundSprite.y = StatePopUp.OFFSET_Y;
                this.addChild(_backgroundSprite);
            }

			_icon = icon;
			_product = product;
			// A player id takes priority over a product, and a product over a built-in icon; only
			// the first matching branch runs.
			if (playerUid != null)
			{
				_playerUid = playerUid;
				
				_iconAvatarMask = new flash.display.FSprite();
				this.addChild(_iconAvatarMask);
				// Centres the mask on the origin by its own size and raises it by 5 px.
				_iconAvatarMask.x = - _iconAvatarMask.width / 2;
				_iconAvatarMask.y = - _iconAvatarMask.height / 2 - 5;
				Player player = PlayerList.getInstance().getPlayerById(playerUid);
				// The avatar is added only when the player is found and has a non-empty URL. It
				// loads at 50x50 and is shown at 0.7 scale, which is 35 px.
				if (player != null && player.avatarURL != string.Empty)
				{
					_iconAvatar = new AvatarLoader(player.avatarURL, false, 50, 50, false, true, false);
					_iconAvatar.x = StatePopUp.OFFSET_X;
					_iconAvatar.y = StatePopUp.OFFSET_Y - 6;
					this.addChild(_iconAvatar);
				    _iconAvatar.scaleX = _iconAvatar.scaleY = 0.7;
				}
			}
			else if (_product != null)
			{
				LibraryItem libraryItem = Library.instance.getItemById(product);
				if (libraryItem != null && libraryItem.url != null)
				{
					// Product icons load at 38x38 and sit 2 px right of the other icons.
					_iconSprite = new AssetIconLibraryItem(libraryItem, false, 38, 38, false, true, false);
					_iconSprite.x = StatePopUp.OFFSET_X + 2;
					_iconSprite.y = StatePopUp.OFFSET_Y;
					this.addChild(_iconSprite);
				}
			} 
			else if (_icon != ICON_NONE)
			{
				_iconSprite = getIconSprite(icon);
				if (_iconSprite != null)
				{
					_iconSprite.x = StatePopUp.OFFSET_X;
					_iconSprite.y = StatePopUp.OFFSET_Y;
					this.addChild(_iconSprite);

					// The warehouse icon is kept at full size; every other built-in icon is drawn
					// at 0.8.
					if (icon == ICON_WAREHOUSE)
						_iconSprite.scaleX = _iconSprite.scaleY = 1;
					else
						_iconSprite.scaleX = _iconSprite.scaleY = 0.8f;
				}
			}

			_flipQueue = 0;
			_flipStarted = false;
			_fliped = false;

            // Adds an Animator to the target and gives it the shared bubble controller from
            // EffectFactory; the Show and Flip triggers below drive it.
            if (this._animator == null)
            {
                /* Добавление анимации для всплывающего облачка */
                this._animator = target.AddComponent<Animator>();
                this._animator.runtimeAnimatorController = Singleton<EffectFactory>.Instance.StatePopup;
            }

            if (stroke)
            {
                _strokeSprite = new GUI_Info_Stroke();
                _strokeSprite.x = StatePopUp.OFFSET_X;
                _strokeSprite.y = StatePopUp.OFFSET_Y;
                this.addChild(_strokeSprite);
            }

            /* Просвечивание позади всего облака */
            _hilightEffect = Singleton<EffectFactory>.Instance.StatePopupHilight;
            // Reparenting the highlight under the target makes it move with the bubble; it is then
            // placed at OFFSET_X horizontally and 28 vertically.
            this._hilightEffect.transform.SetParent(target.transform);
            /* Расположение эффекта */
            this._hilightEffect.transform.localPosition = new Vector3( StatePopUp.OFFSET_X, 28 );
		}

        /// <summary>
        /// Maps a BG_ constant to its sprite; an unknown value logs an error and returns null.
        /// </summary>
        private static flash.display.DisplayObject getBackgroundSprite(int bg)
		{
			switch (bg)
			{
                case BG_YELLOW:
                    return new GUI_Info_Icon_Yellow();
                case BG_RED:
                    return new GUI_Info_Icon_Red();
                case BG_BLUE:
                    return new GUI_Info_Icon_Blue();
                case BG_BROWN:
                    return new GUI_Info_Icon_Brown();

				default:
					Debug.LogError("Unknown state background");
					return null;
			}
		}

		/// <summary>
		/// Maps an ICON_ constant to its sprite; an unknown value logs an error and returns null,
		/// which the constructor checks before adding.
		/// </summary>
		private static flash.display.DisplayObject getIconSprite(int icon)
		{
			switch (icon)
			{
                case ICON_COLLECT:
                    return new GUI_Info_Icon_Collect();
                case ICON_DIG:
					return new GUI_Info_Icon_Dig();
                case ICON_ENERGY:
					return new GUI_Info_Icon_Energy();
                case ICON_FUEL:
					return new GUI_Info_Icon_Fuel();
                case ICON_IDLE:
					return new GUI_Info_Icon_Idle();
                case ICON_LOAD:
					return new GUI_Info_Icon_Load();
                case ICON_OPEN:
					return new GUI_Info_Icon_Open();
                case ICON_PEOPLES:
					return new GUI_Info_Icon_Peoples();
                case ICON_ROAD:
					return new GUI_Info_Icon_Road();
                case ICON_UPGRADE:
					return new GUI_Info_Icon_Upgrade();
                case ICON_EXCLAMATION_MARK:
					return new GUI_Info_Icon_Exclamation();
                case ICON_PERCENTS:
					return new GUI_Info_Icon_Percent();
                case ICON_WAREHOUSE:
					return new GUI_Icon_Warehouse_Small();
				case ICON_CAR:
					return new GUI_Info_Icon_Car();

				default:
					Debug.LogError("Unknown state icon");
					return null;
			}
		}

        /* Переопределение сеттера visible => запуск анимации показа */
        public override bool visible 
        {
            get
            {
                return base.visible;
            }

            set
            {
                // While unfoldingStart is set, the assignment leaves base.visible unchanged and
                // completes a flip instead. The Show trigger fires in both cases.
                if (this.unfoldingStart)
                {
                    this.onComplete(new flash.events.FEvent());
                } else {
                    base.visible = value;
                }

                /* Запуск анимации при изменении */
                this._animator.SetTrigger("Show");
            }
        }

        /* Анимация всплытия */
        public virtual void animationFlip()
        {
            // Delegates with the default swapLayers of true.
            this.animationUnfolding();
        }

        /* Анимация прятания */
        public virtual void animationUnfolding( bool swapLayers = true )
        {
            /* Запуск анимации */
            this._animator.SetTrigger("Flip");

            // Completes the flip in the same call, so the flip state updates before the animation
            // plays.
            this.onComplete(null);
        }

        /* Callback: Flip ended - стандартный метод дозвона вызова */
        public void onComplete( flash.events.FEvent e )
        {
            // Toggles the flipped state, clears the started flag and runs one more flip if any are
            // queued. Progress is then reset to 1.
            if (_swap)
            {
                _fliped = !_fliped;
            }
            _flipStarted = false;
            if (_flipQueue > 0)
            {
                animationFlip();
                _flipQueue--;
            }
            progress = 1;
        }

        /* Get icon ID */
        public int icon
        {
            get
            {
                return this._icon;
            }
        }

        /* Get product ID */
        public string product
        {
            get
            {
                return this._product;
            }
        }

        /* Get player UID */
        public virtual string playerUid
        {
            get
            {
                return this._playerUid;
            }
        }

        /* Get progress */
        public virtual double progress
        {
            get
            {
                return this._progress;
            }

            set
            {
                this._progress = value;
            }
        }

        /* Restore - порятка анимации */
        public void restore()
        {
            /* Устанвока прогресса в 1 */
            if (!Double.IsNaN(_progress) && _progress < 1)
                progress = 1;

            /* Если развернуто */
            if ( this._fliped || ( !this._fliped && this._flipStarted ) )
                /* Свертывать */
                this.animationFlip();
        }

        /* Kill - удаление спрайта */
        public virtual void kill()
        {
            /* If flip tween - remove */
            if (_flipTween != null)
            {
                // Clears any running flip tween first so it cannot touch the sprites removed
                // below.
                _flipTween.clear();
                _flipTween = null;
            }

            /* If avatar - remove */
            if (_iconAvatar != null)
            {
                if (_iconAvatar.parent != null)
                {
                    // Each child is detached from whichever parent holds it and its reference is
                    // nulled, so a second kill call skips it.
                    _iconAvatar.parent.removeChild(_iconAvatar);
                }
                _iconAvatar = null;
            }

            /* If icon avatar - remove */
            if (_iconAvatarMask != null)
            {
                if (_iconAvatarMask.parent != null)
                {
                    _iconAvatarMask.parent.removeChild(_iconAvatarMask);
                }
                _iconAvatarMask = null;
            }

            /* If icon - remove */
            if (_iconSprite != null)
            {
                if (_iconSprite.parent != null)
                {
                    _iconSprite.parent.removeChild(_iconSprite);
                }
                _iconSprite = null;
            }

            /* If background - remove */
            if (_backgroundSprite != null)
            {
                if (_backgroundSprite.parent != null)
                {
                    _backgroundSprite.parent.removeChild(_backgroundSprite);
                }
                _backgroundSprite = null;
            }

            /* If filler sprite - remove */
            if(_fillerSprite != null)
            {
                if (_fillerSprite.parent != null)
                {
                    _fillerSprite.parent.removeChild(_fillerSprite);
                }
                _fillerSprite = null;
            }

            /* If stroke - remove */
            if (_strokeSprite != null)
            {
                if (_strokeSprite.parent != null)
                {
                    _strokeSprite.parent.removeChild(_strokeSprite);
                }
                _strokeSprite = null;
            }

            /* If in display list - remove */
            if (parent != null)
            {
                // Finally removes the bubble itself from the display list.
                parent.removeChild(this);
            }
        }
	}
}

/// <summary>
/// Exposes two parameterless methods that raise OnStart and OnFinish, so other code can react to
/// the start and end of an animation.
/// </summary>
public class StatePopUpCollectAnimationHandler : MonoBehaviour
{
    /* Начало анимации */
    public event System.Action OnStart;

    /* Конец анимации */
    public event System.Action OnFinish;
    
    public void OnAnimationStart()
    {
        // With no subscriber the event is null, so the call is skipped.
        if ( null != OnStart )
        {
            OnStart();
        }
    }


    public void OnAnimationFinish()
    {
        if ( null != OnFinish )
        {
            OnFinish();
        }
    }
}
