/*
 * Runs a horizontal hero picker on a ScrollRect, with one blank slot at each end and one slot per
 * hero between them. Start builds the slots in two parallel containers: the scrolled content, and
 * a copy that LateUpdate moves to the content's position every frame. Each LateUpdate turns the
 * content offset into the selected slot, drives the slot animations and the move and stop events,
 * and eases the content onto that slot unless a pointer is down. Update reacts to a changed
 * selection by loading or hiding nearby previews and raising OnHeroChange. ShowNext and ShowPrev
 * scroll one slot through a coroutine.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

#endregion

namespace Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList
{
    public class AutoScrollHeroChosebList : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IPointerDownHandler,
        IPointerUpHandler
    {
        public ScrollRect ScrollRect;
        public GameObject ElementsContainer;
        public AutoScrollListPrefabDictionaryComponent AutoScrollListPrefabDictionaryComponent;

        public GameObject emptyElement;
        public GameObject ScrollElementCamered;

        /// <summary>
        /// Cleared while a pointer is down so the finger drags freely; LateUpdate only snaps toward
        /// the nearest slot while this is set.
        /// </summary>
        private bool _autoScroll = true;

        /// <summary>
        /// Parallel to _elementsCamered: AddEmptyElement adds to both, so a slot has the same index
        /// in each list.
        /// </summary>
        private List<GameObject> _elements;
        private List<GameObject> _elementsCamered;
        private Coroutine _simulateScrollRoutine;
        /// <summary>
        /// Starts at 0, so the first Update after Start always treats the selection as changed.
        /// </summary>
        private int _lastSelectedNumber;
        /// <summary>
        /// 1-based slot number: slot 1 is the leading blank, and slot k holds hero k-2 at child
        /// index k-1 in both containers, so hero 0 is slot 2.
        /// </summary>
        private int _selectedNumber = 1;
        private Vector3 _startPosition;
        private int _shiftState;

        /// <summary>
        /// Distance in content-local x between neighbouring slots; every position-to-slot
        /// conversion multiplies or divides by it.
        /// </summary>
        private float oneElementLength = 3.1f;
        /// <summary>
        /// Set once the stop event has fired for the current rest, so OnStopScroll is raised once
        /// per stop and not every frame.
        /// </summary>
        private bool _stopEventInvoked;

        public HeroMoveAction OnHeroMove;
        public HeroChangeAction OnHeroChange;
        public Button.ButtonClickedEvent OnStickyPreviewClick;
        public Button.ButtonClickedEvent OnStopScroll;
        private readonly Color ColorPressed = new Color(0.8f, 0.8f, 0.8f);

        private void Start()
        {
            ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
            // Recorded before SetStartSelected moves the content, because every slot position is
            // measured from it.
            _startPosition = ScrollRect.content.localPosition;
            Init();
            // Turns the saved hero's list index into a slot and jumps there. Init must already
            // have built the slots that LoadHeroesIfItNeeded then fills.
            SetStartSelected(HeroNameExtensions.GetHeroNameList().IndexOf(PreferencesUtil.Preferences.CurrentHeroName));
            LoadHeroesIfItNeeded();
        }

        public bool IsCanShowPrev()
        {
            // True from slot 3 on, when some hero lies before the selected one.
            return _selectedNumber - 2 > 0;
        }

        public bool IsCanShowNext()
        {
            // True while the selected slot is at most the hero count, so it is false on the last
            // hero's slot; e.g. with 5 heroes the last is slot 6, and 6 <= 5 fails.
            return _selectedNumber <= HeroNameExtensions.GetHeroNameList().Count;
        }

        /// <summary>
        /// Jumps without animation: slot number+2 is placed at _startPosition minus (slot-2)*3.1 on
        /// x, and the camered copy is moved to match. OnHeroChange gets the saved current hero
        /// name, not the name at the given index.
        /// </summary>
        public void SetStartSelected(int number)
        {
            _selectedNumber = number + 2;
            var localPosition = _startPosition +
                                new Vector3((_selectedNumber - 2) * -oneElementLength, 0);
            ScrollRect.content.localPosition = localPosition;
            ScrollElementCamered.transform.localPosition = ScrollRect.content.transform.localPosition;
            if (OnHeroChange != null)
                OnHeroChange.Invoke(PreferencesUtil.Preferences.CurrentHeroName);
        }


        public void ShowNext()
        {
            if (!IsCanShowNext()) return;
            // A running move is stopped first so two coroutines never pull the content toward
            // different targets.
            if (_simulateScrollRoutine != null) StopCoroutine(_simulateScrollRoutine);
            // The target is the next slot plus a further 15% of a slot (0.465 units). The
            // coroutine stops within 0.3 units of it, so the content ends just past the new slot
            // and LateUpdate's snapping eases it back.
            var localPosition = _startPosition +
                                new Vector3((_selectedNumber + 1 - 2) * -oneElementLength -
                                            oneElementLength * 0.15f, 0);
            _simulateScrollRoutine = StartCoroutine(SimulateScroll(localPosition));
        }

        public void ShowPrev()
        {
            if (!IsCanShowPrev()) return;
            if (_simulateScrollRoutine != null) StopCoroutine(_simulateScrollRoutine);
            // Mirrors ShowNext, one slot back with the same 15% overshoot.
            var localPosition = _startPosition +
                                new Vector3((_selectedNumber - 1 - 2) * -oneElementLength +
                                            oneElementLength * 0.15f, 0);
            _simulateScrollRoutine = StartCoroutine(SimulateScroll(localPosition));
        }

        private IEnumerator SimulateScroll(Vector3 scrollTo)
        {
            // Closes a fixed fraction of the remaining gap each frame, e.g. 0.06 with a
            // fixedDeltaTime of 0.02, and ends once within 0.3 units; it runs alongside
            // LateUpdate's own snapping.
            while (Mathf.Abs(ScrollRect.content.localPosition.x - scrollTo.x) > 0.3f)
            {
                ScrollRect.content.localPosition = Vector3.Lerp(ScrollRect.content.localPosition, scrollTo,
                    Time.fixedDeltaTime * 3f);
                yield return null;
            }
        }

        private void LoadHeroesIfItNeeded()
        {
            // Loads or re-shows slots selected-2 through selected+2 in both lists, skipping the
            // leading blank and anything past the last hero slot; e.g. with slot 2 selected, only
            // slots 2, 3 and 4 are filled.
            for (var i = 0; i < 5; i++)
            {
                var c = _selectedNumber - 2 + i;
                if (c <= 1 || c >= _elements.Count) continue;

                InitChildIfItNeed(_elements, c);
                InitChildIfItNeed(_elementsCamered, c);
            }

            // Slots three away on either side are hidden, not destroyed, so moving back
            // re-activates the same preview instance.
            DisableChildIfItNeed(_elements, _selectedNumber - 3);
            DisableChildIfItNeed(_elements, _selectedNumber + 3);
            DisableChildIfItNeed(_elementsCamered, _selectedNumber - 3);
            DisableChildIfItNeed(_elementsCamered, _selectedNumber + 3);
        }

        private void DisableChildIfItNeed(List<GameObject> containers, int number)
        {
            if (number <= 1 || number >= _elements.Count)
                return;
            // Each slot's first child is a holder; the preview, once loaded, is that holder's
            // first child.
            var transform = containers[number - 1].transform.GetChild(0);
            Transform currentChild = null;
            if (transform.transform.childCount > 0)
                currentChild = transform.transform.GetChild(0);
            if (currentChild != null)
                currentChild.gameObject.SetActive(false);
        }

        private void InitChildIfItNeed(List<GameObject> containers, int number)
        {
            var transform = containers[number - 1].transform.GetChild(0);
            Transform currentChild = null;
            if (transform.transform.childCount > 0)
                currentChild = transform.transform.GetChild(0);
            // An empty holder gets a freshly instantiated preview; slot number n maps to hero n-2.
            if (currentChild == null)
                LoadHeroPreview(number - 2, transform.transform);
            else
            {
                currentChild.gameObject.SetActive(true);
                currentChild.GetComponent<HeroChosenPreviewConmponent>().ShowWithouAnimations();
            }
        }

        /// <summary>
        /// Both getters read the selected slot's holder directly, so a preview must already be
        /// loaded there; they differ only in which container they read.
        /// </summary>
        public HeroChosenPreviewConmponent GetTopChosenPreviewConmponent()
        {
            var transform = _elementsCamered[_selectedNumber - 1].transform.GetChild(0);
            var currentChild = transform.transform.GetChild(0);
            return currentChild.GetComponentInChildren<HeroChosenPreviewConmponent>();
        }

        public HeroChosenPreviewConmponent GetMainChosenPreviewConmponent()
        {
            var transform = _elements[_selectedNumber - 1].transform.GetChild(0);
            var currentChild = transform.transform.GetChild(0);
            return currentChild.GetComponentInChildren<HeroChosenPreviewConmponent>();
        }

        private void LoadHeroPreview(int number, Transform parentTransform)
        {
            var heroName = HeroNameExtensions.GetHeroNameList()[number];
            var heroPreviewSetting = AutoScrollListPrefabDictionaryComponent.HeroPreviewList
                .First(s => s.HeroName == heroName);
            var pref = Instantiate(heroPreviewSetting.HeroPreviewPrefab);
            var conmponent = pref.GetComponent<HeroChosenPreviewConmponent>();
            conmponent.ShowWithouAnimations();
            // The shadow is shown only for heroes in the saved opened list.
            conmponent.SetShadowVisible(PreferencesUtil.Preferences.OpenedHeroes.Contains(heroName));
            pref.transform.SetParent(parentTransform);
        }

        private void Init()
        {
            ElementsContainer.transform.DestroyAllChildrenImidiatle();
            ScrollElementCamered.transform.DestroyAllChildrenImidiatle();

            _elements = new List<GameObject>();
            _elementsCamered = new List<GameObject>();

            // One slot per hero plus two blanks, one at each end.
            for (var i = 0; i < HeroNameExtensions.GetHeroNameList().Count() + 2; i++) AddEmptyElement();
        }

        private void AddEmptyElement()
        {
            var element = Instantiate(emptyElement, new Vector3(-50, -50, -50), Quaternion.identity);
            element.transform.SetParent(ElementsContainer.transform, false);
            _elements.Add(element);
            element.transform.position = Vector3.zero;
            var elementCamered = Instantiate(emptyElement);
            elementCamered.transform.SetParent(ScrollElementCamered.transform, false);
            _elementsCamered.Add(elementCamered);
        }

        private void OnScrollValueChanged(Vector2 position)
        {
        }

        private void Update()
        {
            // Runs only on frames after LateUpdate has changed the selection.
            if (_selectedNumber == _lastSelectedNumber) return;
            LoadHeroesIfItNeeded();
            _lastSelectedNumber = _selectedNumber;
            // Blank slots raise no OnHeroChange.
            if (_selectedNumber > 1 && _selectedNumber - 2 < HeroNameExtensions.GetHeroNameList().Count())
            {
                var heroName = HeroNameExtensions.GetHeroNameList()[_selectedNumber - 2];
                if (OnHeroChange != null)
                    OnHeroChange.Invoke(heroName);
            }
        }

        private void LateUpdate()
        {
            var dist = _startPosition - ScrollRect.content.localPosition;
            // Rounds the content's x offset to whole slots; e.g. an offset of 7 gives 7/3.1 ≈
            // 2.26, rounded to 2, so slot 4 and hero 2.
            _selectedNumber = (int) Mathf.Round(dist.x / oneElementLength) + 2;
            _selectedNumber = (int) Mathf.Round(dist.x / oneElementLength) + 2;
            // Fires OnStopScroll once when velocity reaches zero, and rearms as soon as the list
            // moves again.
            if (ScrollRect.velocity == Vector2.zero && !_stopEventInvoked)
            {
                _stopEventInvoked = true;
                if (OnStopScroll != null)
                    OnStopScroll.Invoke();
            }
            else if (ScrollRect.velocity != Vector2.zero)
            {
                _stopEventInvoked = false;
            }


            var localPosition = _startPosition +
                                new Vector3((_selectedNumber - 2) * -oneElementLength, 0);
            var dist2 = localPosition - ScrollRect.content.localPosition;
            // Fraction of a slot between the content and the selected slot's rest position: 0 when
            // centred, about 0.5 halfway to a neighbour.
            var ratio = Mathf.Abs(dist2.x / oneElementLength);
            if (OnHeroMove != null)
                OnHeroMove.Invoke(ratio);

            var elementsCount = ElementsContainer.transform.childCount;

            // The selected slot's animation follows that fraction, and its neighbours on both
            // sides are held at 0.5. Each range check keeps the child index inside the container.
            if (_selectedNumber > 1 && _selectedNumber < elementsCount + 1)
            {
                var animation = ElementsContainer.transform.GetChild(_selectedNumber - 1).GetComponent<Animation>();
                SetAnimationProgress(animation, ratio);
            }

            if (_selectedNumber > 2 && _selectedNumber < elementsCount + 2)
            {
                var animation = ElementsContainer.transform.GetChild(_selectedNumber - 2).GetComponent<Animation>();
                SetAnimationProgress(animation, 0.5f);
            }

            if (_selectedNumber >= 0 && _selectedNumber < elementsCount)
            {
                var animation = ElementsContainer.transform.GetChild(_selectedNumber).GetComponent<Animation>();
                SetAnimationProgress(animation, 0.5f);
            }

            // Keeps the camered copy aligned with the content.
            ScrollElementCamered.transform.localPosition = ScrollRect.content.transform.localPosition;
            TryTurnOnListElement();
            TryTurnOffListElement();

            if (!_autoScroll) return;
            // Snaps toward the selected slot, closing deltaTime*4 of the gap per frame, while no
            // pointer is down.
            ScrollRect.content.localPosition = Vector3.Lerp(ScrollRect.content.localPosition,
                localPosition, Time.deltaTime * 4);
        }
        
        private void TryTurnOnListElement()
        {
            var rightNumberOffset = _selectedNumber + 1;
            var leftNumberOffset = _selectedNumber - 5;
            SetListELementStateByNumber(rightNumberOffset, false);
            SetListELementStateByNumber(leftNumberOffset, false);
        }

        private void TryTurnOffListElement()
        {
            var rightNumberOffset = _selectedNumber - 6;
            var leftNumberOffset = _selectedNumber + 2;
            SetListELementStateByNumber(rightNumberOffset, true);
            SetListELementStateByNumber(leftNumberOffset, true);
        }

        private void SetListELementStateByNumber(int number, bool off)
        {
        }

        private void SetAnimationProgress(Animation animation, float progress)
        {
            if (animation == null) return;

            // Freezes the HeroSelect clip at a point set by progress, clamped to 0..1; e.g. 0.5 of
            // a 2 s clip gives time 1 s, with speed 0.
            var heroSelect = animation["HeroSelect"];
            var totalTime = heroSelect.length;
            heroSelect.time = totalTime * Mathf.Clamp(progress, 0, 1);
            heroSelect.speed = 0;
            animation.Play("HeroSelect");
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SetCurrentElementColor(Color.white);
            // Drags end without a sticky preview click, and only presses landing between world x
            // -2 and 2 count.
            if (eventData.dragging)
                return;
            var mainCamera = Camera.main.ScreenToWorldPoint(new Vector3(eventData.pressPosition.x,
                eventData.pressPosition.y));
            if (mainCamera.x > -2 && mainCamera.x < 2)
                if (OnStickyPreviewClick != null)
                    OnStickyPreviewClick.Invoke();
        }

        private void SetCurrentElementColor(Color color)
        {
            // Tints the Image on the selected slot's preview, if one is loaded.
            var transform = _elements[_selectedNumber-1].transform.GetChild(0);
            Transform currentChild = null;
            if (transform.transform.childCount > 0)
                currentChild = transform.transform.GetChild(0);
            if (currentChild != null)
                currentChild.GetComponent<Image>().color = color;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            SetCurrentElementColor(Color.white);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A touch cancels any ShowNext or ShowPrev move and pauses snapping until OnPointerUp
            // sets _autoScroll again.
            if (_simulateScrollRoutine != null) StopCoroutine(_simulateScrollRoutine);
            _autoScroll = false;
            var mainCamera = Camera.main.ScreenToWorldPoint(new Vector3(eventData.pressPosition.x,
                eventData.pressPosition.y));
            if (mainCamera.x > -2 && mainCamera.x < 2)
                SetCurrentElementColor(ColorPressed);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _autoScroll = true;
            SetCurrentElementColor(Color.white);
        }
    }
}
