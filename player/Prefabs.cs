// The game's prefabs, built in code with placeholder art, as the project's prefab assets hold them.
using UnityEngine;

public static class Prefabs
{
    public const float ClipLength = 0.25f;

    /// <summary>A merge effect: particles that go back to the pool once they have died out.</summary>
    public static AutoVFX MergeVFX(string name)
    {
        GameObject go = EngineHost.CreatePrefab(name);
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.duration = 0.5f;
        main.startLifetime = 0.5f;
        return go.AddComponent<AutoVFX>();
    }

    /// <summary>The points a match scores, shown over its slot: back to the pool once its clip has played.</summary>
    public static PointsVFX PointsVFX()
    {
        GameObject go = EngineHost.CreatePrefab("PointsVFX");
        PointsVFX vfx = go.AddComponent<PointsVFX>();
        go.GetComponent<Animation>().AddClips(1f, "Anim_PointsVFX_Spawn");
        return vfx.Set("_texts", new[] { SceneData.Child<TextMesh>(go.transform, "Text") });
    }

    /// <summary>The laps a match or keep playing adds, shown over the board (an instance of the prefab under parent).</summary>
    public static LapsVFX LapsVFX(Transform parent)
    {
        LapsVFX vfx = SceneData.Child<LapsVFX>(parent, "LapsVFX");
        vfx.GetComponent<Animation>().AddClips(1f, "Anim_LapsVFX_Show");
        return vfx.Set("_texts", new[] { SceneData.Child<TextMesh>(vfx.transform, "Text") });
    }

    public static Ball Ball(AutoVFX[] mergeVFXs)
    {
        GameObject go = EngineHost.CreatePrefab("Ball");
        Ball ball = go.AddComponent<Ball>();
        go.GetComponent<Animation>().AddClips(0f, "Anim_Ball_Reset");
        go.GetComponent<Animation>().AddClips(ClipLength, "Anim_Ball_Launch_In", "Anim_Ball_Launch_Out", "Anim_Ball_Spawn",
            "Anim_Ball_Merge_In", "Anim_Ball_Merge_Out", "Anim_Ball_Switch_In", "Anim_Ball_Switch_Out", "Anim_Ball_Consume");
        ParticleSystem overlayVFX = SceneData.Child<ParticleSystem>(go.transform, "OverlayVFX");
        ParticleSystem.MainModule overlayMain = overlayVFX.main;
        overlayMain.loop = true;
        return ball.Set("_coloredRenderer", SceneData.Child<SpriteRenderer>(go.transform, "Colored"))
            .Set("_captionText", SceneData.Child<TextMesh>(go.transform, "Caption"))
            .Set("_overlayRenderer", SceneData.Child<SpriteRenderer>(go.transform, "Overlay"))
            .Set("_overlayVFX", overlayVFX)
            .Set("_launcherTrail", go.AddComponent<TrailRenderer>())
            .Set("_launcherVFX", SceneData.Child<ParticleSystem>(go.transform, "LauncherVFX"))
            .Set("_mergeVFXs", mergeVFXs);
    }

    /// <summary>Content that a prompt shows under its message: a placeholder image.</summary>
    public static RectTransform PopupContent(string name)
    {
        GameObject go = EngineHost.CreatePrefab(name);
        go.AddComponent<UnityEngine.UI.Image>();
        return (RectTransform)go.transform;
    }
}
