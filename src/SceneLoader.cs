/*
 * Loads and unloads scenes through coroutines on a persistent singleton. A shared _working flag
 * queues the operations so that only one load or unload runs at a time. Each optional callback
 * runs after its async operation finishes, and the flag is cleared only after that callback.
 */
using System;
using System.Collections;
using Lorrorio.Core;
using UnityEngine.SceneManagement;

public class SceneLoader : IndestructibleSingletonBehaviour<SceneLoader>
{
    private bool _working;

    public void Load(string scene, bool add, Action onLoad)
    {
        StartCoroutine(LoadCR(scene, add, onLoad));
    }

    public void Unload(string scene, Action onUnload)
    {
        StartCoroutine(UnloadCR(scene, onUnload));
    }

    public void Reload(Action onLoad)
    {
        // Reloads the active scene in Single mode, which replaces every loaded scene.
        Load(SceneManager.GetActiveScene().name, false, onLoad);
    }

    private IEnumerator LoadCR(string scene, bool add, Action onLoad)
    {
        // A request made during another operation polls each frame until the flag clears.
        while (_working)
        {
            yield return null;
        }

        _working = true;

        // Additive keeps the scenes already loaded; Single replaces them.
        yield return SceneManager.LoadSceneAsync(scene, add ? LoadSceneMode.Additive : LoadSceneMode.Single);

        if (onLoad != null)
        {
            onLoad();
        }

        _working = false;
    }

    private IEnumerator UnloadCR(string scene, Action onUnload)
    {
        while (_working)
        {
            yield return null;
        }

        _working = true;

        yield return SceneManager.UnloadSceneAsync(scene);

        if (onUnload != null)
        {
            onUnload();
        }

        _working = false;
    }
}
