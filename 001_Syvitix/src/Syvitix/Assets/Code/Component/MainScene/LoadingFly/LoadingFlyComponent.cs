/*
 * Shows a loading fly with a translated caption and later replaces it with a burst of particles.
 * The static AddFly and DestroyLoadingFly forward to the Instance set in Start, so they work only
 * after that Start has run.
 */
using Syvitix.Assets.Code.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.MainScene.LoadingFly
{
    public class LoadingFlyComponent : MonoBehaviour
    {
        public Text LoadingTextLabel;
        public GameObject LoadingFlyPrefab;
        private GameObject _loadingFly;
        public GameObject _destroyFlyParicles;
        public static LoadingFlyComponent Instance;
        private const string LoadingTranslationKey = "MAIN_FLY_LOADING_TEXT";

        private void Start()
        {
            Instance = this;
        }

        void AddFlyLocal(string translationKey)
        {
            LoadingTextLabel.text = Translations.GetTranslations(translationKey);
            var loadingFly = Instantiate(LoadingFlyPrefab);
            loadingFly.transform.SetParent(transform, false);
            // The fly is remembered so that DestroyFlyLocal can find it and remove it.
            _loadingFly = loadingFly;
            loadingFly.gameObject.transform.position = Vector3.zero;
            LoadingTextLabel.gameObject.SetActive(true);
        }

        public static void AddFly(string loadingTextKey = LoadingTranslationKey)
        {
            Instance.AddFlyLocal(loadingTextKey);
        }

        public static void DestroyLoadingFly()
        {
            Instance.DestroyFlyLocal();
        }

        void DestroyFlyLocal()
        {
            // When no fly has been added, nothing is hidden and no particles are spawned.
            if (_loadingFly == null)
                return;

            LoadingTextLabel.gameObject.SetActive(false);
            Destroy(_loadingFly);
            // The particle object is parented to this component and placed at the world origin, in
            // the same way as the fly.
            var destroyfly=Instantiate(_destroyFlyParicles);
            destroyfly.transform.SetParent(transform, false);
            destroyfly.transform.position = Vector3.zero;
        }
    }
}
