/*
 * Lists the app's scenes. SceneAttr ties each member to a scene name string and the type of its
 * scene component or manager. The imported namespaces exist for those typeof arguments, which must
 * resolve at compile time.
 */
using Syvitix.Assets.Code.Attribute;
using Syvitix.Assets.Code.Component.AboutScene;
using Syvitix.Assets.Code.Component.GameScene;
using Syvitix.Assets.Code.Component.HeroChosenScene;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.StickyMatScene;
using Syvitix.Assets.Code.Component.SummaryScene;

namespace Syvitix.Assets.Code.Util.Scene
{
    /// <summary>
    /// This enum has the same name as its enclosing namespace. TutorialSharedName imports that
    /// namespace and then writes Scene.Menu.
    /// </summary>
    public enum Scene
    {
        [SceneAttr("MainScene", typeof(MainSceneComponent))]
        Main,

        [SceneAttr("MenuScene", typeof(Component.MenuScene.MenuSceneComponent))]
        Menu,

        /// <summary>
        /// Game is the only member that passes a second type alongside its manager.
        /// </summary>
        [SceneAttr("GameScene", typeof(GameSceneManager), typeof(GameSceneStaticEventManager))]
        Game,

        [SceneAttr("HeroChosenScene", typeof(HeroChosenSceneComponent))]
        HeroChosen,

        [SceneAttr("SettingsScene", typeof(Component.SettingsScene.SettingsSceneComponent))]
        Settings,

        [SceneAttr("SummaryScene", typeof(SummarySceneComponent))]
        Summary,

        [SceneAttr("AboutScene", typeof(AboutSceneComponent))]
        About,

        [SceneAttr("StickyMatScene", typeof(StickyMatSceneManager))]
        StickyMat,

       [SceneAttr("StickyHomeScene", typeof(Component.StickyHomeScene.StickyHomeSceneComponent))]
       StickyHome,

      /// <summary>
      /// The names of the earlier members plus "Scene" give their strings. These last three names
      /// already end in Scene, so their strings equal the member name.
      /// </summary>
      [SceneAttr("VkLoginScene", typeof(VkLoginSceneComponent))]
      VkLoginScene,

      [SceneAttr("InviteFriendsScene", typeof(InviteFriendsSceneComponent))]
      InviteFriendsScene,

      [SceneAttr("MultiplayerLobbyScene", typeof(MultiplayerLobbySceneComponent))]
      MultiplayerLobbyScene
    }
}
