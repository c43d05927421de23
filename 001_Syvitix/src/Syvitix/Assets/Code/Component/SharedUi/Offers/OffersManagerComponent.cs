namespace Syvitix.Assets.Code.Component.SharedUi.Offers
{
    using System;

    using Syvitix.Assets.Code.Component.Dialogs;

    using UnityEngine;

    /// <summary>
    /// The offers manager component.
    /// </summary>
    public class OffersManagerComponent : MonoBehaviour
    {
        /// <summary>
        /// The need not duplicated to rest component.
        /// </summary>
        public DialogBaseComponent NeedNotDublicatedToRestComponent;

        /// <summary>
        /// The need stable internet dialog.
        /// </summary>
        public DialogBaseComponent NeedStableInternetDialogComponent;

        /// <summary>
        /// The need open hero to rest component.
        /// </summary>
        public DialogBaseComponent NeedOpenHeroToRestComponent;

        /// <summary>
        /// The new stickyballs dialog component.
        /// </summary>
        public DialogBaseComponent NewStickyballsDialogComponent;

        /// <summary>
        /// The wait new sticky balls.
        /// </summary>
        public DialogBaseComponent WaitNewStickyBalls;

        /// <summary>
        /// The havent flies component.
        /// </summary>
        public DialogBaseComponent HaventFliesComponent;

        /// <summary>
        /// The havent flies to rest component.
        /// </summary>
        public DialogBaseComponent HaventFliesToRestComponent;

        /// <summary>
        /// The havent stickys to rest component.
        /// </summary>
        public DialogBaseComponent HaventStickysToRestComponent;

        /// <summary>
        /// The heroes rested and left egg dialog component.
        /// </summary>
        public DialogBaseComponent HeroesRestedAndLeftEggDialogComponent;

        /// <summary>
        /// The egg complete dialog component.
        /// </summary>
        public DialogBaseComponent EggCompleteDialogComponent;

        /// <summary>
        /// The wait free gift dialog component.
        /// </summary>
        public DialogBaseComponent WaitFreeGiftDialogComponent;

        /// <summary>
        /// The rate us dialog component.
        /// </summary>
        public DialogBaseComponent RateUSDialogComponent;

        /// <summary>
        /// The join vk group dialog component.
        /// </summary>
        public DialogBaseComponent JoinOurVKGroupDialogComponent;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        private static OffersManagerComponent Instance { get; set; }

        /// <summary>
        /// The start.
        /// </summary>
        private void Start()
        {
            // Every static Show* method dereferences Instance, so they all throw if called before
            // this Start has run.
            Instance = this;
        }

        /// <summary>
        /// The show wait free gift dialog component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowWaitFreeGiftDialogComponentr(Action<DialogBaseComponent> onOkClick)
        {
            // Like every wrapper below, this reuses one dialog instance from the scene rather than
            // creating a new one.
            return ShowDialogBaseComponent(onOkClick, Instance.WaitFreeGiftDialogComponent);
        }

        /// <summary>
        /// The show new stickyies offer.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowNewStickyiesOffer(Action<DialogBaseComponent> onOkClick)
        {
            // Showing the same dialog a second time overwrites the OK callback from the earlier
            // call.
            return ShowDialogBaseComponent(onOkClick, Instance.NewStickyballsDialogComponent);
        }

        /// <summary>
        /// The show wait new stickyies offer.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowWaitNewStickyiesOffer(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.WaitNewStickyBalls);
        }

        /// <summary>
        /// The showhaventflies offer.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowhaventFliesOffer(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.HaventFliesComponent);
        }

        /// <summary>
        /// The showhaventflies to rest offer.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowhaventFliesToRestOffer(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.HaventFliesToRestComponent);
        }

        /// <summary>
        /// The showhaventstickys to rest offer.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowhaventStickysToRestOffer(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.HaventStickysToRestComponent);
        }

        /// <summary>
        /// The show need open hero to rest component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowNeedOpenHeroToRestComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.NeedOpenHeroToRestComponent);
        }

        /// <summary>
        /// The show need not duplicated to rest component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowNeedNotDublicatedToRestComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.NeedNotDublicatedToRestComponent);
        }

        /// <summary>
        /// The show need stable internet connection component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowNeedStableInternetConnectionComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.NeedStableInternetDialogComponent);
        }

        /// <summary>
        /// The show heroes rested and left egg dialog component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowHeroesRestedAndLeftEggDialogComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.HeroesRestedAndLeftEggDialogComponent);
        }

        /// <summary>
        /// The show egg complete dialog component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowEggCompleteDialogComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.EggCompleteDialogComponent);
        }

        /// <summary>
        /// The show rate us dialog component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowRateUsDialogComponent(Action<DialogBaseComponent> onOkClick)
        {
            return ShowDialogBaseComponent(onOkClick, Instance.RateUSDialogComponent);
        }

        /// <summary>
        /// The show join our vk group dialog component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        public static DialogBaseComponent ShowJoinOurVKGroupDialogComponent(Action<DialogBaseComponent> onOkClick)
        {
            // The caller gets the dialog back to close it or to read its state after OK is
            // pressed.
            return ShowDialogBaseComponent(onOkClick, Instance.JoinOurVKGroupDialogComponent);
        }

        /// <summary>
        /// The show dialog base component.
        /// </summary>
        /// <param name="onOkClick">
        /// The on ok click.
        /// </param>
        /// <param name="dialogBaseComponent">
        /// The dialog base component.
        /// </param>
        /// <returns>
        /// The <see cref="DialogBaseComponent"/>.
        /// </returns>
        private static DialogBaseComponent ShowDialogBaseComponent(Action<DialogBaseComponent> onOkClick, DialogBaseComponent dialogBaseComponent)
        {
            // The callback is assigned, not added, so only the latest caller's handler runs on OK.
            dialogBaseComponent.OnOkClickAction = () =>
            {
                // A null onOkClick is allowed; pressing OK then only does whatever the dialog does
                // by itself.
                if (onOkClick != null)
                {
                    onOkClick(dialogBaseComponent);
                }
            };

            // The callback is set before Show, so an OK press can never reach the previous
            // handler.
            dialogBaseComponent.Show();
            return dialogBaseComponent;
        }
    }
}
