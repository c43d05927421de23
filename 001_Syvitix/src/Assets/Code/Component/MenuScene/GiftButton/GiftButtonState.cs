/*
 * Lists the three states a gift button can be in.
 */
namespace Assets.Code.Component.MenuScene.GiftButton
{
    public enum GiftButtonState
    {
        TimeUnavaileble,
        WaitGift,
        ReadyToGrab
    }
}
