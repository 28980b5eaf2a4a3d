// The player's `show` command: what is on screen now.
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Show
{
    public static string Describe()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < SceneManager.sceneCount; ++i)
        {
            Scene scene = SceneManager.GetSceneAt(i);
            sb.Append("scene ").Append(scene.name).AppendLine();
            foreach (GameObject go in scene.GetRootGameObjects())
            {
                if (go.activeInHierarchy)
                {
                    sb.Append("  ").Append(go.name).AppendLine();
                }
            }
        }
        return sb.ToString();
    }
}
