// The shared tutorials' part of the scene files: a scene's tutorial manager, and the shared tutorial camera's panels in
// MainScene (one per tutorial, with its text, inactive until shown).
using System;
using System.Linq;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared;
using CameraTutrialPanelComponent = Syvitix.Assets.Code.Component.SharedUi.CameraTutrial.CameraTutrialPanelComponent;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the scene's shared-tutorial manager and, the first time, the camera's panels.</summary>
        private static T SharedTutorial<T>(GameObject root, Scene scene) where T : TutorialManagerMenuComponent
        {
            var camera = Object.FindObjectOfType<CameraTutorialSharedComponent>();
            if (camera != null && !camera.CameraTutorialPanelInformationList.Any())
                foreach (TutorialSharedName name in Enum.GetValues(typeof(TutorialSharedName)))
                {
                    var panel = Add(camera.gameObject, "SharedTutorialPanel" + name, typeof(CameraTutrialPanelComponent)).GetComponent<CameraTutrialPanelComponent>();
                    panel.DescriptionText = Add(panel.gameObject, "SharedTutorialText", typeof(Text)).GetComponent<Text>();
                    panel.gameObject.SetActive(false);
                    camera.CameraTutorialPanelInformationList.Add(new CameraTutorialPanelInformation { TutorialSharedName = name, CameraTutrialPanelComponent = panel });
                }
            var tutorial = Add(root, "Tutorial", typeof(T)).GetComponent<T>();
            tutorial.SceneName = scene;
            return tutorial;
        }
    }
}
