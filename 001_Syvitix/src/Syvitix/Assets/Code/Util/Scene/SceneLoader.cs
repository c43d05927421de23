/*
 * Opens and closes game scenes while keeping a stack of the scenes visited. `OpenNextScene` pushes
 * a scene and `OpenBackScene` pops one, and both then run the shared load coroutine. That
 * coroutine does several steps in order. It hides the previously shown scene manager and shows an
 * optional loading message. It loads the scene additively and reports progress. It then removes
 * temporary and preview-camera objects and moves the children of temporary canvases into the
 * caller's canvases. Last, it frees unused assets, initializes the new scene manager, and shows
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Util.Tag;
using UnityEngine;
using UnityEngine.SceneManagement;
using Syvitix.Assets.Code.Util.Scene.Event;
using Syvitix.Assets.Code.Component;

namespace Syvitix.Assets.Code.Util.Scene
{
	public static class SceneLoader
	{
		public const Scene HomeScene = Scene.Menu;

		/// <summary>
		/// The top of the stack is the scene currently shown. Going back pops the current scene,
		/// then peeks at the new top rather than popping it, so that scene stays as the active one.
		/// </summary>
		private static readonly Stack<Scene> NavigationStack = new Stack<Scene>();

		/// <summary>
		/// Holds the manager of the last scene that finished loading, so its `OnHide` runs when the
		/// next load starts. It stays null if that scene had no manager.
		/// </summary>
		private static ISceneManager _shownSceneManager;

		public static IEnumerator OpenNextScene(Scene scene, Canvas canvas, Canvas canvasBackground, Action<float> progressChange = null)
		{
			NavigationStack.Push(scene);
			yield return LoadSceneAsync(scene, canvas, canvasBackground, progressChange);
		}

		public static IEnumerator OpenBackScene(Canvas canvas, Canvas canvasBackground, Action<float> progressChange = null)
		{
			RemoveSceneFromNavigationStack();
			// For example, the stack [Menu, Shop] becomes [Menu] and Menu is loaded. The stack
			// [Shop] becomes empty, so Menu is pushed and loaded.
			var backScene = Scene.Menu;
			if (NavigationStack.Any())
			{
				backScene = NavigationStack.Peek();
			}
			else
			{
				NavigationStack.Push(backScene);
			}
			yield return LoadSceneAsync(backScene, canvas, canvasBackground, progressChange);
		}

		public static void RemoveSceneFromNavigationStack()
		{
			if (NavigationStack.Any())
			{
				var scene = NavigationStack.Pop();
			}
		}

		public static Scene GetActiveScene()
		{
			// `Stack.Peek` throws `InvalidOperationException` if no scene has been opened yet.
			return NavigationStack.Peek();
		}

		private static IEnumerator LoadSceneAsync(Scene scene, Canvas canvas, Canvas canvasBackground, Action<float> progressChange = null)
		{
			var sceneAttr = scene.GetSceneAttr();

			// The scene shown so far is left now.
			if (_shownSceneManager != null)
			{
				_shownSceneManager.OnHide();
				_shownSceneManager = null;
			}

			ISceneStaticEventManager staticManager = null;

			if (sceneAttr.StaticEventManagerType != null)
			{
				staticManager = Activator.CreateInstance(sceneAttr.StaticEventManagerType) as ISceneStaticEventManager;
			}

			if (staticManager != null)
			{
				staticManager.ShowLoadingMessage();
			}

			// Additive mode keeps already loaded scenes alive, so old scenes must be removed
			// separately with `DestroyScene`.
			var loader = SceneManager.LoadSceneAsync(sceneAttr.SceneName, LoadSceneMode.Additive);

			while (!loader.isDone)
			{
				if (progressChange != null)
				{
					progressChange(loader.progress);
				}
				yield return new WaitForSeconds(0.1f);
			}

			if (progressChange != null)
			{
				progressChange(loader.progress);
			}

			DestroyTempCameras();
			MoveCanvasContent(canvas);
			MoveBackgroundCanvasContent(canvasBackground);

			// This is null if no loaded object has the attribute's type or that type is not an
			// `ISceneManager`. In that case `Init` and `OnShow` are skipped and the loading
			// message is never hidden.
			var sceneManager = GameObject.FindObjectOfType(sceneAttr.SceneManagerType) as ISceneManager;

			yield return UnloadResources();
			if (sceneManager != null)
			{
				yield return sceneManager.Init();
				Analytics.LogScene(scene);
				
				if (staticManager != null)
				{
					staticManager.HideLoadingMessage();
				}
				sceneManager.OnShow();
				_shownSceneManager = sceneManager;
			}
		}

		public static void DestroyScene(Scene scene)
		{
			var sceneAttr = scene.GetSceneAttr();
			SceneManager.UnloadScene(sceneAttr.SceneName);
		}

		private static IEnumerator UnloadResources()
		{
			var opertaion = Resources.UnloadUnusedAssets();
			while (!opertaion.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		public static void DestroyWithDelay(GameObject gameObject)
		{
			MainCameraComponent.Instance.StartCoroutine(DestroyWithDelayAsync(gameObject));
		}

		private static IEnumerator DestroyWithDelayAsync(GameObject gameObject)
		{
			yield return new WaitForSeconds(0.1f);
			GameObject.Destroy(gameObject);
		}

		private static void MoveCanvasContent(Canvas canvasForAppendObject)
		{
			// `GetChild(0)` is used each time because `SetParent` removes that child from the
			// temporary canvas. `DestroyImmediate` is needed because a deferred `Destroy` would
			// leave the tagged object findable and the outer loop would never end.
			while (GameObject.FindWithTag(Syvitix.Tag.TempCanvas.GetKey()))
			{
				var tempCanvas = GameObject.FindWithTag(Syvitix.Tag.TempCanvas.GetKey());
				while (tempCanvas.transform.childCount != 0)
				{
					var obj = tempCanvas.transform.GetChild(0);
					obj.SetParent(canvasForAppendObject.transform);
				}
				GameObject.DestroyImmediate(tempCanvas);
			}
		}

		private static void MoveBackgroundCanvasContent(Canvas canvasForAppendObject)
		{
			while (GameObject.FindWithTag(Syvitix.Tag.TempCanvasUI.GetKey()))
			{
				var tempCanvas = GameObject.FindWithTag(Syvitix.Tag.TempCanvasUI.GetKey());
				while (tempCanvas.transform.childCount != 0)
				{
					var obj = tempCanvas.transform.GetChild(0);
					obj.SetParent(canvasForAppendObject.transform);
				}
				GameObject.DestroyImmediate(tempCanvas);
			}
		}

		private static void DestroyTempCameras()
		{
			// `FindObjectsOfTypeAll` also returns inactive objects.
			var tempComponents = Resources.FindObjectsOfTypeAll<TempComponent>();
			var destroyList = tempComponents.Select(s => s.gameObject).ToList();
			while (destroyList.Any())
			{
				var first = destroyList.First();
				destroyList.Remove(first);
				GameObject.DestroyImmediate(first);
			}

			while (GameObject.FindWithTag(Syvitix.Tag.PreviewCamera.GetKey()))
			{
				GameObject.DestroyImmediate(GameObject.FindWithTag(Syvitix.Tag.PreviewCamera.GetKey()));
			}
		}
	}
}
