namespace Syvitix.Assets.Code.Component.SharedUi.Hearts
{
    #region

    using System.Collections;
    using System.Linq;

    using Syvitix.Assets.Code.Component.SharedUi.Hearts.Hert;

    using UnityEngine;

    #endregion

    /// <summary>
    /// The hearts container component.
    /// </summary>
    public class HeartsContainerComponent : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// The heart container.
        /// </summary>
        public GameObject HeartContainer;

        /// <summary>
        /// The heart prefab.
        /// </summary>
        public GameObject HeartPrefab;

        /// <summary>
        /// The _hearts.
        /// </summary>
        private int _hearts;

        /// <summary>
        /// The _update hearts count coroutine.
        /// </summary>
        private Coroutine _updateHeartsCountCoroutine;

        /// <summary>
        /// The max hearts.
        /// </summary>
        public const int MaxHearts = 3;

        /// <summary>
        /// The start hearts.
        /// </summary>
        public const int StartHearts = 3;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static HeartsContainerComponent Instance { get; private set; }

        /// <summary>
        /// Gets or sets the hearts.
        /// </summary>
        public int Hearts
        {
            get
            {
                return _hearts;
            }

            set
            {
                // Setting the value starts a fresh animated reconcile of the heart objects toward
                // it. It is not clamped to MaxHearts.
                this._hearts = value;
                this.UpdateHeartsCount();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The update hearts count.
        /// </summary>
        private void UpdateHeartsCount()
        {
            if (_updateHeartsCountCoroutine != null)
            {
                // Only one reconcile runs at a time. A new target replaces the old loop in the
                // middle of its animation.
                StopCoroutine(_updateHeartsCountCoroutine);
            }

            _updateHeartsCountCoroutine = StartCoroutine(UpdateHeartsCountAsync());
        }

        /// <summary>
        /// The update hearts count async.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator UpdateHeartsCountAsync()
        {
            // The count of living hearts is read again on every pass, because hearts are destroyed
            // or instantiated between iterations.
            while (this.HeartContainer.GetComponentsInChildren<HeartComponent>().Count(s => !s.IsDie) != this.Hearts)
            {
                if (this.HeartContainer.GetComponentsInChildren<HeartComponent>().Count(s => !s.IsDie) > this.Hearts)
                {
                    // The last living child is removed first, so hearts disappear from the end of
                    // the row.
                    var heart = this.HeartContainer.GetComponentsInChildren<HeartComponent>().LastOrDefault(s => !s.IsDie);
                    {
                        if (heart == null)
                        {
                            // No living heart is left to remove. This continues straight away
                            // without yielding, so the loop spins within the same frame.
                            continue;
                        }

                        yield return this.StartCoroutine(this.DestroyHeartAsync(heart));
                        heart = this.HeartContainer.GetComponentsInChildren<HeartComponent>().LastOrDefault(s => !s.IsDie);
                        // When the count drops to one, the remaining heart starts pulsing as a
                        // warning.
                        if (heart != null && this.Hearts == 1)
                        {
                            heart.Pulse();
                        }
                    }
                }
                else
                {
                    var heart = this.HeartContainer.GetComponentsInChildren<HeartComponent>().LastOrDefault(s => !s.IsDie);
                    if (heart != null && this.Hearts == 2)
                    {
                        // Going from one heart to two stops the pulse on the heart that was the
                        // last one.
                        heart.UnPulse();
                    }

                    // Not awaited. InitHeart adds the child at once, so the next count already
                    // includes it and the loop still ends.
                    this.StartCoroutine(this.AddHeartAsync(this.Hearts == 1));
                }
            }
        }

        /// <summary>
        /// The add heart async.
        /// </summary>
        /// <param name="isLast">
        /// The is last.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator AddHeartAsync(bool isLast)
        {
            var heart = this.InitHeart();
            if (isLast)
            {
                heart.Pulse();
            }

            yield return this.StartCoroutine(heart.Show());
        }

        /// <summary>
        /// The destroy heart async.
        /// </summary>
        /// <param name="heartComponent">
        /// The heart component.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator DestroyHeartAsync(HeartComponent heartComponent)
        {
            if (heartComponent != null)
            {
                // The heart is marked dead right away, so it drops out of the living counts while
                // its effects are still playing.
                yield return this.StartCoroutine(heartComponent.PlayDie());
            }

            if (heartComponent != null)
            {
                // The object is destroyed at once, not at the end of the frame, so the next
                // GetComponentsInChildren no longer returns it.
                DestroyImmediate(heartComponent.gameObject);
            }
        }

        /// <summary>
        /// The show.
        /// </summary>
        public void Show()
        {
            this.StartCoroutine(this.ShowAsync());
        }

        /// <summary>
        /// The show async.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator ShowAsync()
        {
            // Fills the row up to 3 hearts, one at a time, each waiting for its show animation.
            while (this.HeartContainer.GetComponentsInChildren<HeartComponent>().Count(s => !s.IsDie) < 3)
            {
                var heart = this.InitHeart();
                yield return new WaitForEndOfFrame();
                yield return this.StartCoroutine(heart.Show());
            }

            // The backing field is set directly to skip the setter's reconcile, since the hearts
            // already exist.
            this._hearts = MaxHearts;
        }

        /// <summary>
        /// The init heart.
        /// </summary>
        /// <returns>
        /// The <see cref="HeartComponent"/>.
        /// </returns>
        private HeartComponent InitHeart()
        {
            var heartObj = Instantiate(this.HeartPrefab);
            // Passing false keeps the prefab's local layout instead of its world position.
            heartObj.gameObject.transform.SetParent(this.HeartContainer.transform, false);
            return heartObj.GetComponent<HeartComponent>();
        }

        /// <summary>
        /// The hide.
        /// </summary>
        public void Hide()
        {
            this.StartCoroutine(this.HideAsync());
        }

        /// <summary>
        /// The hide async.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator HideAsync()
        {
            // This searches the whole component hierarchy, not only HeartContainer.
            var heartsComponents = this.gameObject.GetComponentsInChildren<HeartComponent>().Where(s => !s.IsDie);

            // Hearts are hidden from last to first, starting 0.1 s apart, and the animations
            // overlap.
            foreach (var heartComponent in heartsComponents.Reverse())
            {
                this.StartCoroutine(this.LongHideAndDestroyAsync(heartComponent));
                yield return new WaitForSeconds(0.1f);
            }

            // Set without the setter so no reconcile runs against hearts that are still playing
            // their hide animation.
            this._hearts = 0;
        }

        /// <summary>
        /// The long hide and destroy async.
        /// </summary>
        /// <param name="heartComponent">
        /// The heart component.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator LongHideAndDestroyAsync(HeartComponent heartComponent)
        {
            if (heartComponent != null)
            {
                yield return this.StartCoroutine(heartComponent.LongHide());
            }

            if (heartComponent != null)
            {
                DestroyImmediate(heartComponent.gameObject);
            }
        }

        /// <summary>
        /// The start.
        /// </summary>
        private void Start()
        {
            Instance = this;
        }

        #endregion
    }
}
