/*
 * Lets static code start and stop coroutines on the CoroutineStarter whose Start ran last; one
 * must be in the scene first.
 */
using System.Collections;
using UnityEngine;

public class CoroutineStarter : MonoBehaviour
{
    private static MonoBehaviour Instance { get; set; }

    private void Start()
    {
        Instance = this;
    }

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    public static void StopCoroutine(Coroutine coroutine)
    {
        Instance.StopCoroutine(coroutine);
    }
}
