/*
 * Lazily yields every T on the scene's root objects and their descendants, one root at a time. An
 * unloaded scene yields nothing, and the isLoaded check runs only when enumeration starts.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Lorrorio.GMF.Flow.SceneExtensions
{
    public static class SceneExtensions
    {
        public static IEnumerable<T> GetAllComponentsInScene<T>(this Scene scene, bool includeInactive = false)
        {
            if (scene.isLoaded)
            {
                var allGameObjects = scene.GetRootGameObjects();
                for (int j = 0; j < allGameObjects.Length; j++)
                {
                    var go = allGameObjects[j];
                    T[] components = go.GetComponentsInChildren<T>(includeInactive);

                    for (int i = 0; i < components.Length; i++)
                    {
                        yield return components[i];
                    }
                }
            }
        }
    }
}
