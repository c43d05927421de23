using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyHomeScene
{
    /// <summary>
    /// Обучает логику класса со
    /// стики плавным скролингом с обрывом плея
    /// </summary>
    public class AutoScrollListEndedComponent : MonoBehaviour
    {
        /// <summary>
        /// Количество элементов в зациклинном списке
        /// </summary>
        private readonly int HeroNamesCount =
            HeroNameExtensions.GetHeroNameList().Count;

        /// <summary>
        /// Ссылка на scrollRect
        /// </summary>
        public ScrollRect ScrollRect;

        /// <summary>
        /// Контейнер для иконок
        /// </summary>
        public GameObject ElementsContainer;

        /// <summary>
        /// Префаб элемента для цикла
        /// </summary>
        public GameObject ElementPrefab;

        /// <summary>
        /// Эвент об  изменении выбраннного элемент стикера
        /// </summary>
        public AutoScrollListEndedOnHeroChange OnAutoScrollListEndedOnHeroChange;

        /// <summary>
        /// Префабы привьюх стикеров
        /// </summary>
        public StickiPreviewGallery StickiPreviewGallery;

        /// <summary>
        /// Разбор полетов грязных обьектов
        /// </summary>
        private StickyListElement.StickyListElementComponent[] _stickyListElementComponents;

        private bool _autoScroll = true;


        /// <summary>
        /// This index is offset by 2 so it matches container children. Child 0 is a leading spacer,
        /// so element k sits at child k+1 and has selected number k+2.
        /// </summary>
        private int _selectedNumber = 2;
        private int _lastSelectedNumber;

        // One list element length
        private float oneElementLength = 1.8f;

        private Vector3 _startPosition;
        private int _shiftState = 0;
        #region

        // Init scroll rect event triger and get start position of array
        private void Start()
        {
            ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
            _startPosition = ScrollRect.content.localPosition;
            // The list is built once. It has one element per hero, plus a spacer at each end.
            InitList(HeroNamesCount);
        }
        #endregion

        /// <summary>
        /// Ложит элементов на пробную пенять
        /// </summary>
        /// <param name="count"></param>
        private void InitList(int count, bool restore = true)
        {
            if (restore)
            {
                ElementsContainer.transform.DestroyAllChildrenImidiatle();
                _stickyListElementComponents =
                    new StickyListElement.StickyListElementComponent[count + 2];
            }

            // This makes count+2 children, from i=-1 up to count. The spacers at i=-1 and i=count
            // get no hero. Heroes at index 6 and above load lazily when scrolled near.
            for (int i = -1; i < count + 1; i++)
            {
                var element = Instantiate(ElementPrefab);
                element.transform.SetParent(ElementsContainer.transform, false);
                if (i < 0 ||
                    i == count ||
                    i > 5)
                    continue;

                LoadStickyPrefab(i, element);
            }
        }

        private void LoadStickyPrefab(int position, GameObject parent)
        {
            // The modulo keeps the lookup inside the hero list. Positions here are always below
            // count anyway.
            var heroName = HeroNameExtensions.GetHeroNameList().ElementAt(position % HeroNamesCount);
            // FirstOrDefault returns null when the gallery has no prefab for the hero, and .Prefab
            // then throws.
            var targetPrefab = StickiPreviewGallery.PrefabByHeroNames.FirstOrDefault(s => s.HeroName == heroName).Prefab;

            var image = parent.transform
                .GetChild(0);

            var sticky = Instantiate(targetPrefab);
            sticky.transform.SetParent(image, false);
            var component = sticky
                .GetComponent<StickyListElement.StickyListElementComponent>();
            component.Availeble = Preferences.OpenedHeroes.Contains(heroName);
            component.Init(heroName);
            // Filling this slot marks the element as loaded, so later on and off calls toggle it
            // instead of loading it again.
            _stickyListElementComponents[position] = component;
        }

        #region Trigers
        private void OnScrollValueChanged(Vector2 position)
        {

        }

        private void LateUpdate()
        {
            // Устанавливаем дельту старотовго и последнего положение скрола
            var delta = _startPosition - ScrollRect.content.localPosition;

            // Находим номер айтема в котором находится
            // скрол из преполагания что 
            // начальный  сдвиг[_startPosition] находится
            // в центре ещё один элемент добавлен по центру
            //что бы анимировать приближения элемента
            // 
            _selectedNumber =
                (int)Mathf.Round(delta.x / oneElementLength) + 2;

            // Если текущий выбранный элемент изменился
            // сказать об этом
            if (_selectedNumber != _lastSelectedNumber)
            {
                _lastSelectedNumber = _selectedNumber;
                if (OnAutoScrollListEndedOnHeroChange != null)
                    try
                    {
                        var heroName = GetSelectedHeroName();
                        OnAutoScrollListEndedOnHeroChange.Invoke(heroName);
                    }
                    catch (Exception) { }
            }

            // Опеределяем сдвиг начальной точки 
            // от номера выбранного элемента
            // назначеаем переменную для точки 
            // лерпа смещения
            var targetPositin = _startPosition +
                new Vector3((_selectedNumber - 2) * -oneElementLength, 0);


            // Находим расстояние до точки смещения
            // в долях длины элемента
            var deltaA = targetPositin - ScrollRect.content.localPosition;
            // This is the distance to the snap point in element lengths, from 0 when centred to
            // about 0.5 halfway between elements.
            var progres = Mathf.Abs(deltaA.x / oneElementLength);

            // Подсчитываем прогресс анимации
            // и посылаем в анимацию для анимации 
            // приближение
            var animation =
                ScrollRect.content.GetChild(_selectedNumber - 1).GetComponent<Animation>();
            SetAnimationProgress(animation,
                progres + 0.5f);


            // Elements just inside the window, selected+1 and selected-5, are turned on, and those
            // just outside, selected+2 and selected-6, are turned off, so only a band around the
            // selection stays active.
            TryTurnOnListElement();
            TryTurnOffListElement();


            // While a finger is down the snap is skipped, but the selection and animation still
            // track the drag.
            if (_autoScroll == false)
                return;
            // По прежнему анимируем позиции для 
            // автоскрола
            ScrollRect.content.localPosition =
                Vector3.Lerp(ScrollRect.content.localPosition, targetPositin,
                    Time.deltaTime * 4);
        }
        #endregion


        /// <summary>
        /// Метод в котором на лету наследники загружают префабы
        /// по номеру листа во избежания памяти
        /// Отображаем элемент
        /// </summary>
        private void TryTurnOnListElement()
        {
            int nextNumber = _selectedNumber + 1;
            int topNumer = _selectedNumber - 5;

            SetListELementStateByNumber(nextNumber, false);
            SetListELementStateByNumber(topNumer, false);
        }

        /// <summary>
        /// Метод в котором на лету наследники потом выгружают префабы
        /// для памяти по номеру номеру листа во избежания памяти
        ///Скрывает элемент
        /// </summary>
        private void TryTurnOffListElement()
        {
            int topNumer = _selectedNumber - 6;
            int nextNumber = _selectedNumber + 2;

            SetListELementStateByNumber(topNumer, true);
            SetListELementStateByNumber(nextNumber, true);

        }

        /// <summary>
        /// True - выключить элемент листа
        /// false - включить элемент листа
        /// </summary>
        /// <param name="number"></param>
        /// <param name="off"></param>
        private void SetListELementStateByNumber(int number, bool off)
        {
            // The number is in the offset-by-2 space. Values below 2 are spacers or out of range.
            // After subtracting 2, the element index may still reach count, which is an empty
            // slot.
            if (number < 2 || number > _stickyListElementComponents.Length - 1)
                return;

            number -= 2;
            var element = _stickyListElementComponents[number];
            if (element == null)
            {
                // A missing element is loaded instead of toggled, so the first on or off call for
                // an unloaded index loads it visibly. Child number+1 skips the leading spacer.
                LoadStickyPrefab(number, ElementsContainer.transform.GetChild(number + 1).gameObject);
            }
            else
            {
                element.gameObject.SetActive(!off);
            }

        }

        //  Анимировать прогресс хода
        private void SetAnimationProgress(Animation animation, float progress)
        {
            if (animation == null)
                return;

            var state = animation["ShowHide"];
            var length = state.length;
            state.time = (length) * Mathf.Clamp(progress, 0f, 1f);
            // With speed 0 the clip is frozen at the chosen frame, so scroll position drives the
            // animation directly instead of time.
            state.speed = 0;
            animation.Play("ShowHide");
        }

        #region  onPointer down / up
        public void PointerDown()
        {
            _autoScroll = false;
        }

        public void PointerUp()
        {
            _autoScroll = true;
        }
        #endregion


        #region fun
        public HeroName GetSelectedHeroName()
        {
            return
                HeroNameExtensions.GetHeroNameList()[_selectedNumber - 2];
        }
        #endregion
    }
}
