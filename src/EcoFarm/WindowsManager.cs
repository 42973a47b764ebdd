/*
 * Keeps open windows on a stack and waiting main windows in a queue. A main window opens only when
 * the stack is empty and otherwise waits parked. A child window is pushed above the current top,
 * which becomes Inactive. Closing pops the top and then either reactivates the item below or, once
 * the stack is empty, shows the next queued window. Showing and hiding go through a
 * WindowAnimation when the window has one and finish later in its event handlers; otherwise they
 * finish at once. Each stage reaches WindowWithActions hooks and public events, and a shared
 * background is switched on with the first window and off when none remain.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.utils;
using com.evvidor.windows;
using EcoFarm.Core;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EcoFarm
{
    /// <summary>
    /// Схема работы:
    /// - при открытии дочернего окна, родительское окно деактивируется
    /// - при открытии основного окна, пока стек не пуст, окно ставится в очередь
    /// - при закрытии, активируется предыдущее окно в стеке или открывается следующее окно из очереди
    /// </summary>
    public class WindowsManager : Singleton<WindowsManager>, IWindowsManager
    {
        /// <summary>
        /// Fader behind the top window. Awake gives it a Button whose clicks go to
        /// OnBackgroundClick.
        /// </summary>
        [SerializeField] 
        private GameObject _background;
        
        /// <summary>
        /// Контейнер окон.
        /// </summary>
        [SerializeField] private Transform _container;
        
        /// <summary>
        /// Контейнер, в который помещаются неактивные окна.
        /// </summary>
        [SerializeField] private Transform _disabledContainer;
        /// <summary>
        /// Its world corners are what GetInnerBorderWorldCorners returns.
        /// </summary>
        [SerializeField] private RectTransform _innerBorder;

        
        /// <summary>
        /// Lifecycle of a stack item: Hidden before it is shown and after it is closed, Active
        /// while on top, and Inactive while a child sits above it. ActivateStackItem and
        /// DeactivateStackItem throw if the item is not in the expected prior state.
        /// </summary>
        public enum StackItemState
        {
            Hidden,
            Active,
            Inactive
        }

        /// <summary>
        /// One stacked or queued window. Parent is the item that was on top when a child was
        /// opened, and it is null for main windows. AnimationInProgress stays true from the start
        /// of a show or hide until its finish runs.
        /// </summary>
        public class StackItem
        {
            public StackItemState State;
            public readonly IWindow Window;

            public readonly StackItem Parent;

            public bool AnimationInProgress;

            public StackItem(IWindow window, StackItem parent)
            {
                State = StackItemState.Hidden;
                Window = window;
                Parent = parent;
            }

            public override string ToString()
            {
                return $"[StackItem state: {State}, window: {Window}, parent {Parent}, animation {AnimationInProgress}]";
            }
        }

        /// <summary>
        /// Очередь окон, которые ожидают своего открытия. 
        /// </summary>
        private Queue<StackItem> _queue = new Queue<StackItem>();

        /// <summary>
        /// Стек окон, которые сейчас открыты.
        /// </summary>
        private Stack<StackItem> _stack = new Stack<StackItem>();

        /// <summary>
        /// Windows with a show or hide under way. Because this is a List, each Remove drops only a
        /// single occurrence.
        /// </summary>
        private List<IWindow> _animatingWindows = new List<IWindow>();


        /// <summary>
        /// When no cache container is assigned, an inactive child named Disabled is created under
        /// _container and stretched to fill it, and windows parented there are hidden with it. The
        /// background gets a Button if it lacks one so that clicks outside the window reach
        /// OnBackgroundClick.
        /// </summary>
        private void Awake()
        {
            if (_disabledContainer == null)
            {
                var disabledContainerGO = new GameObject("Disabled");
                var disabledContainerRT = disabledContainerGO.AddComponent<RectTransform>();
                disabledContainerGO.SetActive(false);
                disabledContainerRT.SetParent(_container,false);
                disabledContainerRT.anchorMin = Vector2.zero;
                disabledContainerRT.anchorMax = Vector2.one;
                disabledContainerRT.offsetMin = Vector2.zero;
                disabledContainerRT.offsetMax = Vector2.zero;
                _disabledContainer = disabledContainerRT;
            }
            if(_background)
            {
                Button button = _background.GetComponent<Button>();
                if(button == null)
                {
                    button = _background.AddComponent<Button>();
                }
                button.onClick.AddListener(OnBackgroundClick);
            }
        }

        /// <summary>
        /// The same transform where queued and closed windows are parked.
        /// </summary>
        public Transform CacheContainer
        {
            get
            {
                return _disabledContainer;
            }
        }
        
        public void Open(IWindow window, bool child = false)
        {
            if(child)
            {
                OpenChild(window);
            }
            else
            {
                OpenMain(window);
            }
        }

        /// <summary>
        /// Skips silently when the window is anywhere in the stack, not only on top.
        /// </summary>
        public void OpenIfNotInStack(IWindow window, bool child = false)
        {
            if(IsWindowInStack(window))
            {
                return;
            }
            Open(window, child);
        }

        /// <summary>
        /// Only the top item is checked, so a window lower in the stack still reaches Open, where
        /// OpenMain and OpenChild log a warning and ignore it.
        /// </summary>
        public void OpenIfNotOnTop(IWindow window, bool child = false)
        {
            if(IsWindowOnTop(window))
            {
                return;
            }
            Open(window, child);
        }

        /// <summary>
        /// Main windows never stack on each other. While anything is open, the new item is queued
        /// with a null Parent and parked until CloseWindow empties the stack and dequeues it. Only
        /// with an empty stack does the background switch on and the window show at once.
        /// </summary>
        public void OpenMain(IWindow window)
        {
            if (IsWindowInStack(window))
            {
                Debug.LogWarningFormat("Window already in stack. Ignoring... {0}", window);
                return;
            }
            var item = new StackItem(window, null);
            if (_stack.Count > 0)
            {
                _queue.Enqueue(item);
                StoreStackItemBeforeFirstUse(item);
                return;
            }
            OnFirstWindowOpened();
            ShowStackItem(item);
        }

        /// <summary>
        /// A child opened with nothing else open is treated as a main window. Otherwise its parent
        /// is the current top, which ShowStackItem deactivates, so the stack forms a chain in which
        /// each child sits directly above its parent.
        /// </summary>
        public void OpenChild(IWindow window)
        {
            if(_stack.Count == 0)
            {
                OpenMain(window);
                return;
            }
            if (IsWindowInStack(window))
            {
                Debug.LogWarningFormat("Window already in stack. Ignoring... {0}", window);
                return;
            }
            var parentItem = CurrentStackItem;
            var item = new StackItem(window, parentItem);
            ShowStackItem(item);
        }

        /// <summary>
        /// Pops and hides the top item, then reactivates the new top, which by the chain rule is
        /// the popped item's parent and was made Inactive when the child opened. If the stack
        /// became empty, the oldest queued main window is shown instead, so at most one queued
        /// window opens per call, even when nothing was popped.
        /// </summary>
        public void CloseWindow()
        {
            var item = CurrentStackItem;
            if (item != null)
            {
                _stack.Pop();
                HideStackItem(item);
            }
            
            item = CurrentStackItem;
            if (item != null)
            {
                ActivateStackItem(item);
            }
            else if (_queue.Count > 0)
            {
                item = _queue.Dequeue();
                ShowStackItem(item);
            }

            // Queued items count too, so the background stays on whenever a queued window has just
            // been shown.
            if (!IsAnyWindowOpened())
            {
                OnAllWindowsClosed();
            }
            
            Singleton<MarketingManager>.Instance.TrackPlayerAction();
        }

        /// <summary>
        /// Each call may pull a queued window onto the empty stack, so the loop also opens and
        /// closes every queued window. Example: with stack [A, child B] and queue [C], closing B
        /// reactivates A, closing A shows C, and closing C leaves nothing, which turns the
        /// background off.
        /// </summary>
        public void CloseAllWindows()
        {
            while (_stack.Count > 0)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Visits stacked windows only, top first as Stack enumerates. Queued windows are not
        /// refreshed.
        /// </summary>
        public void RefreshAllWindows()
        {
            foreach (var item in _stack)
            {
                if (item == null)
                {
                    continue;
                }

                var refreshable = item.Window as IRefreshable;
                if (refreshable == null)
                {
                    continue;
                }

                refreshable.Refresh();
            }
        }

        public bool IsAnyWindowOpened()
        {
            return _queue.Count > 0 || _stack.Count > 0;
        }

        public IWindow WindowOnTop
        {
            get
            {
                return CurrentStackItem == null ? null : CurrentStackItem.Window;
            }
        }

        /// <summary>
        /// Compares references with ==, and queued items are not searched.
        /// </summary>
        public bool IsWindowInStack(IWindow wnd)
        {
            foreach(var item in _stack)
            {
                if(item.Window == wnd)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsWindowOnTop(IWindow wnd)
        {
            var item = CurrentStackItem;
            if(item == null)
            {
                return false;
            }
            return item.Window == wnd;
        }

        public bool IsWindowAnimating(IWindow wnd)
        {
            return _animatingWindows.Contains(wnd);
        }

        public void AddAnimatingWindow(IWindow wnd)
        {
            _animatingWindows.Add(wnd);
        }

        public void RemoveAnimatingWindow(IWindow wnd)
        {
            _animatingWindows.Remove(wnd);
        }

        /// <summary>
        /// Backs WindowWithCloseButton.CanClose. Returns false while the top window's show or hide
        /// animation runs, and for any window not on top.
        /// </summary>
        public bool IsWindowOnTopAndActive(IWindow wnd)
        {
            var item = CurrentStackItem;
            if(item == null)
            {
                return false;
            }
            return item.Window == wnd && item.State == StackItemState.Active && !item.AnimationInProgress;
        }


        #region Device and Stack Management

        /// <summary>
        /// Parks a queued window under the inactive cache container so it stays invisible until its
        /// turn.
        /// </summary>
        private void StoreStackItemBeforeFirstUse(StackItem stackItem)
        {
            var mb = stackItem.Window as MonoBehaviour;
            if(mb != null)
            {
                mb.transform.SetParent(_disabledContainer, false);
            }
        }

        private void ShowStackItem(StackItem stackItem)
        {
            var mb = stackItem.Window as MonoBehaviour;

            //Fast opening/closing window, not actually opened
            if (mb != null)
            {
                // If a hide animation from a quick close is still pending on this window, its hide
                // handler is detached first, so that late finish cannot move the window back into
                // the cache container.
                var wndAnim = mb.GetComponent<WindowAnimation>();
                if (wndAnim != null && wndAnim.StackItemHide != null)
                {
                    CorrectWindowWithAnimationBeforeShow(stackItem);
                }
            }

            // The item is pushed before its parent is deactivated and before the show hooks run,
            // so listeners already see it as the top.
            _stack.Push(stackItem);
            if (stackItem.Parent != null)
            {
                DeactivateStackItem(stackItem.Parent);
            }
            stackItem.State = StackItemState.Active;
            // Keeps the item busy until OnWindowShowFinish, and until then IsWindowOnTopAndActive
            // returns false for it.
            stackItem.AnimationInProgress = true;
            AddAnimatingWindow(stackItem.Window);

            if(mb != null)
            {
                // SetParent appends the window as the container's last child, so it draws above
                // earlier siblings.
                mb.transform.SetParent(_container, false);
                if (_background != null)
                {
                    // When the background shares this container, for example children [background,
                    // A, B] with B at index 2, the background moves to index 1, giving [A,
                    // background, B], so it covers A but not B.
                    _background.transform.SetSiblingIndex(mb.transform.GetSiblingIndex() - 1);
                }
                OnWindowShowStart(stackItem);
                var wndAnim = mb.GetComponent<WindowAnimation>();
                if (wndAnim != null)
                {
                    wndAnim.StackItemShow = stackItem;
                    // The animated path finishes later in OnWindowShowFinishHandler, which reads
                    // StackItemShow to know which item completed.
                    wndAnim.ShowFinish += OnWindowShowFinishHandler;
                    wndAnim.Show();
                    
                }
            }
            else
            {
                OnWindowShowStart(stackItem);
            }
            
            // Windows without a WindowAnimation finish showing in this same call, so the show
            // start and finish events fire back to back.
            if (mb == null || mb.GetComponent<WindowAnimation>() == null)
            {
                OnWindowShowFinish(stackItem);
            }
        }
        
        private void HideStackItem(StackItem stackItem)
        {
            // A show that is still running is cancelled first, so its finish handler does not also
            // run afterWindowShown and WindowShowFinish for a window that is now closing.
            if (stackItem.AnimationInProgress)
            {
                //Fast opening/closing window, not actually displayed
                CorrectWindowWithAnimationBeforeHide(stackItem);
            }
            
            // CloseWindow has already popped this item before it is marked Hidden.
            stackItem.State = StackItemState.Hidden;
            stackItem.AnimationInProgress = true;
            AddAnimatingWindow(stackItem.Window);
            OnWindowHideStart(stackItem);
            var mb = stackItem.Window as MonoBehaviour;
            if(mb != null)
            {
                var wndAnim = mb.GetComponent<WindowAnimation>();
                if (wndAnim != null)
                {
                    wndAnim.StackItemHide = stackItem;
                    wndAnim.HideFinish += OnWindowHideFinishHandler;
                    wndAnim.Hide();
                }
                else
                {
                    // Without an animation the window is parked at once. The animated path parks
                    // it in OnWindowHideFinishHandler when the hide ends.
                    mb.transform.SetParent(_disabledContainer, false);
                }
            }
            
            if (mb == null || mb.GetComponent<WindowAnimation>() == null)
            {
                OnWindowHideFinish(stackItem);
            } 
        }

        /// <summary>
        /// Undoes a pending show by detaching its finish handler, clearing StackItemShow and
        /// dropping the animating entry, which HideStackItem then adds back for the hide.
        /// </summary>
        private void CorrectWindowWithAnimationBeforeHide(StackItem stackItem)
        {
            //Hide the window with incomplete animation
            Debug.LogWarningFormat("Hiding stack item with incomplete animation {0}", stackItem);
            var mb = stackItem.Window as MonoBehaviour;
            if (mb != null)
            {
                var wndAnim = mb.GetComponent<WindowAnimation>();
                if (wndAnim != null)
                {
                    wndAnim.ShowFinish -= OnWindowShowFinishHandler;
                    wndAnim.StackItemShow = null;
                }
            }
            RemoveAnimatingWindow(stackItem.Window);
        }
        
        /// <summary>
        /// Mirror of the above for a pending hide. Runs when a window is reopened before its hide
        /// animation ends.
        /// </summary>
        private void CorrectWindowWithAnimationBeforeShow(StackItem stackItem)
        {
            Debug.LogWarningFormat("Showing stack item with incomplete animation {0}", stackItem);
            var mb = stackItem.Window as MonoBehaviour;
            if (mb != null)
            {
                var wndAnim = mb.GetComponent<WindowAnimation>();
                if (wndAnim != null)
                {
                    wndAnim.HideFinish -= OnWindowHideFinishHandler;
                    wndAnim.StackItemHide = null;
                }
            }
            RemoveAnimatingWindow(stackItem.Window);
        }

        /// <summary>
        /// Moves the background one sibling slot lower. With the background in the window
        /// container, [A, background, B] becomes [background, A] after B is parked, so it sits
        /// under the window that is on top again.
        /// </summary>
        private void ActivateStackItem(StackItem stackItem)
        {
            if (_background != null)
            {
                _background.transform.SetSiblingIndex(_background.transform.GetSiblingIndex() - 1);
            }
            
            // Only a parent that a child deactivated may be reactivated, and any other state
            // throws.
            if(stackItem.State != StackItemState.Inactive)
            {
                throw new Exception("Invalid item state. Inactive expected.");
            }
            
            stackItem.State = StackItemState.Active;
            OnWindowActivated(stackItem);
        }

        /// <summary>
        /// Called from ShowStackItem on the new child's parent, which must still be the Active top.
        /// </summary>
        private void DeactivateStackItem(StackItem stackItem)
        {
            if (stackItem.State != StackItemState.Active)
            {
                throw new Exception("Invalid item state. Active expected.");
            }

            stackItem.State = StackItemState.Inactive;
            OnWindowDeactivated(stackItem);
        }

        /// <summary>
        /// Stack.Peek throws on an empty stack, so the count is checked first and null means
        /// nothing is open.
        /// </summary>
        private StackItem CurrentStackItem
        {
            get
            {
                return _stack.Count > 0 ? _stack.Peek() : null;
            }
        }

        /// <summary>
        /// Detaches itself so each Show subscription fires once, and clears StackItemShow before
        /// finishing the stored item.
        /// </summary>
        private void OnWindowShowFinishHandler(IWindowAnimated window)
        {
            window.ShowFinish -= OnWindowShowFinishHandler;
            var wndAnim = window as WindowAnimation;
            if (wndAnim != null)
            {
                var item = wndAnim.StackItemShow;
                if (item == null)
                {
                    Debug.LogErrorFormat("StackItem is null for window {0}", wndAnim.gameObject.name);
                }
                wndAnim.StackItemShow = null;
                OnWindowShowFinish(item);
            }
        }

        /// <summary>
        /// Parks the window in the cache container, then finishes the item stored in StackItemHide.
        /// ShowStackItem reads that field to detect a hide that is still pending.
        /// </summary>
        private void OnWindowHideFinishHandler(IWindowAnimated window)
        {
            window.HideFinish -= OnWindowHideFinishHandler;
            var wndAnim = window as WindowAnimation;
            if (wndAnim != null)
            {
                wndAnim.transform.SetParent(_disabledContainer, false);
                var item = wndAnim.StackItemHide;
                if(item == null)
                {
                    Debug.LogErrorFormat("StackItem is null for window {0}", wndAnim.gameObject.name);
                }
                wndAnim.StackItemHide = null;
                OnWindowHideFinish(item);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on every show, main or child, before the window's beforeWindowShown hook and the
        /// WindowShowStart event.
        /// </summary>
        protected virtual void OnWindowShowStart(StackItem stackItem)
        {
            Game.Facade.UserInterface.HideVignette();
            Game.Facade.UserInterface.HideInteractiveContainer();
            
            var wndWA = stackItem.Window as WindowWithActions;
            if (wndWA != null)
            {
                wndWA.beforeWindowShown();
            }
            
            var e = WindowShowStart;
            if (e != null)
            {
                e(stackItem);
            }
        }

        /// <summary>
        /// The busy flag is cleared first, so IsWindowOnTopAndActive can already be true for this
        /// item inside afterWindowShown and WindowShowFinish handlers.
        /// </summary>
        protected virtual void OnWindowShowFinish(StackItem stackItem)
        {
            stackItem.AnimationInProgress = false;
            RemoveAnimatingWindow(stackItem.Window);

            var wndWA = stackItem.Window as WindowWithActions;
            if (wndWA != null)
            {
                wndWA.afterWindowShown();
            }

            var e = WindowShowFinish;
            if (e != null)
            {
                e(stackItem);
            }
        }

        protected virtual void OnWindowHideStart(StackItem stackItem)
        {
            var wndWA = stackItem.Window as WindowWithActions;
            if (wndWA != null)
            {
                wndWA.beforeWindowHidden();
            }

            var e = WindowHideStart;
            if (e != null)
            {
                e(stackItem);
            }
        }

        protected virtual void OnWindowHideFinish(StackItem stackItem)
        {
            // As with show, the item leaves the animating set before afterWindowHidden and
            // WindowHideFinish run.
            stackItem.AnimationInProgress = false;
            RemoveAnimatingWindow(stackItem.Window);
            var wndWA = stackItem.Window as WindowWithActions;
            if (wndWA != null)
            {
                wndWA.afterWindowHidden();
            }
            
            var e = WindowHideFinish;
            if (e != null)
            {
                e(stackItem);
            }
        }
        
        protected virtual void OnWindowActivated(StackItem obj)
        {
            var e = WindowActivated;
            if (e != null)
            {
                e(obj);
            }
        }

        protected virtual void OnWindowDeactivated(StackItem obj)
        {
            var e = WindowDeactivated;
            if (e != null)
            {
                e(obj);
            }
        }

        /// <summary>
        /// Called only from OpenMain when the stack is empty.
        /// </summary>
        protected virtual void OnFirstWindowOpened()
        {
            if (_background != null)
            {
                _background.SetActive(true);
            }
        }

        /// <summary>
        /// Called from CloseWindow once both the stack and the queue are empty.
        /// </summary>
        protected virtual void OnAllWindowsClosed()
        {
            if (_background != null)
            {
                _background.SetActive(false);
            }
            
            var e = AllWindowsClosed;
            if (e != null)
            {
                e();
            }
        }
        
        /// <summary>
        /// A background click goes only to the top window, and only when it is a WindowWithActions.
        /// The click does not close anything by itself.
        /// </summary>
        protected virtual void OnBackgroundClick()
        {
            var item = CurrentStackItem;
            if(item == null)
            {
                return;
            }
            var wndWA = item.Window as WindowWithActions;
            if(wndWA == null)
            {
                return;
            }
            wndWA.onFaderClick();
        }

        /// <summary>
        /// Each event passes the StackItem, so listeners can read its State, Parent and animation
        /// flag.
        /// </summary>
        public event Action<StackItem> WindowShowStart;
        public event Action<StackItem> WindowShowFinish;
        public event Action<StackItem> WindowHideStart;
        public event Action<StackItem> WindowHideFinish;
        
        public event Action<StackItem> WindowActivated;
        public event Action<StackItem> WindowDeactivated;
        public event Action AllWindowsClosed;

        #endregion

        #region Helpers

        
        /// <summary>
        /// One four-element array is reused and overwritten on each call, so a caller that keeps
        /// the result sees later values. Unity fills it bottom-left, top-left, top-right,
        /// bottom-right in world space.
        /// </summary>
        private Vector3[] _innerBorderWorldCorners;
        public Vector3[] GetInnerBorderWorldCorners()
        {
            if (_innerBorderWorldCorners == null)
            {
                _innerBorderWorldCorners = new Vector3[4];
            }
            
            _innerBorder.GetWorldCorners(_innerBorderWorldCorners);

            return _innerBorderWorldCorners;
        }
        #endregion
    }
}
