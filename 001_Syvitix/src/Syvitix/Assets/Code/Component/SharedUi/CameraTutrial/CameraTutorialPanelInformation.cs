namespace Syvitix.Assets.Code.Component.SharedUi.CameraTutrial
{
    using System;

    using Syvitix.Assets.Code.Component.GameScene.TutorialManager;

    /// <summary>
    /// The camera tutorial panel information.
    /// </summary>
    [Serializable]
    public class CameraTutorialPanelInformation
    {
        /// <summary>
        /// The camera tutrial panel component.
        /// </summary>
        public CameraTutrialPanelComponent CameraTutrialPanelComponent;

        /// <summary>
        /// The tutorial in game.
        /// </summary>
        public TutorialInGame TutorialInGame;
    }
}
