/*
 * Settings attached to one tutorial step: the wait before the camera mask appears, the translation
 * key of its text, whether a tap image is shown, and whether the tap text moves to the centre,
 * which is on unless set false.
 */
namespace Syvitix.Assets.Code.Component.GameScene.TutorialManager
{
    public class TutorialInGameAttr : EnumAttr
    {
        public TutorialInGameAttr(float delayBeforeShowCameraMask, string descriptionKey, bool isNeedShowTapImage, bool isMoveTapTextToCentre = true)
        {
            DelayBeforeShowCameraMask = delayBeforeShowCameraMask;
            DescriptionKey = descriptionKey;
            IsNeedShowTapImage = isNeedShowTapImage;
            IsMoveTapTextToCentre = isMoveTapTextToCentre;
        }

        public float DelayBeforeShowCameraMask { get; private set; }

        public string DescriptionKey { get; private set; }

        public bool IsNeedShowTapImage { get; private set; }

        public bool IsMoveTapTextToCentre { get; private set; }

    }
}
