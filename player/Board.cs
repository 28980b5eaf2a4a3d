// The game side of scn_game, built in code as the scene and its prefabs hold it: Game with its progress monitor
// and animator, the grid of slots on the ring board, the launcher that circles it, and the effects.
using System.Collections.Generic;
using UnityEngine;

public static class Board
{
    /// <summary>The rings of slots: the centre slot is ring 0, ring k holds 6k slots at radius k.</summary>
    public const int Rings = 3;

    /// <summary>The launcher circles the board one unit out of the outer ring.</summary>
    public const float LauncherRadius = Rings;

    /// <summary>Slots closer than this are neighbours: on the same ring (equal), one ring in (low) or out (high).</summary>
    private const float _neighbourDistance = 1.35f;

    /// <summary>Builds the game under parent, driving hud, and returns it for the menus that start rounds.</summary>
    public static Game Build(Transform parent, GameHud hud)
    {
        GameObject root = new GameObject("Game");
        // Wakes once every field is set, as a loaded scene does.
        root.SetActive(false);
        root.transform.SetParent(parent, false);
        Grid grid = BuildGrid(root.transform);
        Game game = root.AddComponent<Game>()
            .Set("_grid", grid)
            .Set("_launcher", BuildLauncher(root.transform, grid, hud))
            .Set("_ballPrefab", Prefabs.Ball(new[] { Prefabs.MergeVFX("MergeVFX"), Prefabs.MergeVFX("ComboVFX") }))
            .Set("_launcherSetupDelay", 0.5f)
            .Set("_gameOverSFX", SceneData.Sfx("sfx_gameover"))
            .Set("_keepPlayingPopupBtnSprite", SceneData.Sprite("btn_ad"));
        root.GetComponent<ProgressMonitor>()
            .Set("_hud", hud)
            .Set("_pointsVFXPrefab", Prefabs.PointsVFX())
            .Set("_lapsVFX", Prefabs.LapsVFX(root.transform))
            .Set("_grid", grid)
            .Set("_hapticFeedbackMaxLaps", 2);
        // The intro and outro hold the round while they play; the others are short accents.
        Animator animator = root.GetComponent<Animator>();
        animator.AddState("GameStart", 1f);
        animator.AddState("GameOver", 1f);
        animator.AddState("LauncherStart", 0.25f);
        animator.AddState("LauncherOver", 0.25f);
        animator.AddState("SlotsMatch", 0.5f);
        root.SetActive(true);
        return game;
    }

    /// <summary>
    /// The slots in order: the centre, then each ring clockwise from the top, as the launcher circles (the FTUE grid
    /// data fills the first slots). Each slot's neighbours are the slots near it, ranked by their ring.
    /// </summary>
    private static Grid BuildGrid(Transform parent)
    {
        Grid grid = SceneData.Child<Grid>(parent, "Grid");
        List<Slot> slots = new List<Slot>();
        List<int> rings = new List<int>();
        for (int ring = 0; ring < Rings; ++ring)
        {
            int count = Mathf.Max(1, 6 * ring);
            for (int i = 0; i < count; ++i)
            {
                Slot slot = SceneData.Child<Slot>(grid.transform, "Slot" + slots.Count);
                slot.transform.localPosition = Quaternion.Euler(0f, 0f, -360f * i / count) * Vector3.up * ring;
                slots.Add(slot);
                rings.Add(ring);
            }
        }
        for (int a = 0; a < slots.Count; ++a)
        {
            List<Slot>[] near = { new List<Slot>(), new List<Slot>(), new List<Slot>() };
            for (int b = 0; b < slots.Count; ++b)
            {
                if (b != a && (slots[b].transform.position - slots[a].transform.position).magnitude < _neighbourDistance)
                {
                    near[1 + rings[b].CompareTo(rings[a])].Add(slots[b]);
                }
            }
            slots[a].Set("_lowNeighbors", near[0].ToArray()).Set("_equalNeighbors", near[1].ToArray()).Set("_highNeighbors", near[2].ToArray());
        }
        return grid.Set("_slots", slots.ToArray()).Set("_gridSlotSpawnDelay", 0.1f).Set("_gridSlotConsumeDelay", 0.1f);
    }

    /// <summary>The launcher, its start at the top of its circle with the aiming arrow and trail, and the lap marker there.</summary>
    private static Launcher BuildLauncher(Transform parent, Grid grid, GameHud hud)
    {
        Launcher launcher = SceneData.Child<Launcher>(parent, "Launcher");
        Transform start = SceneData.Child<Transform>(launcher.transform, "Start");
        start.position = grid.transform.position + Vector3.up * LauncherRadius;
        Transform lapMarker = SceneData.Child<Transform>(launcher.transform, "LapMarker");
        lapMarker.position = start.position;
        return launcher.Set("_hud", hud)
            .Set("_grid", grid)
            .Set("_start", start)
            .Set("_rewindTrail", start.gameObject.AddComponent<TrailRenderer>())
            .Set("_lapMarker", lapMarker.gameObject)
            .Set("_aiming", SceneData.Child<Transform>(start, "Aiming"))
            .Set("_launchSFX", SceneData.Sfx("sfx_launch"))
            .Set("_switchSFX", SceneData.Sfx("sfx_switch"))
            .Set("_rewindSFX", SceneData.Sfx("sfx_rewind"))
            .Set("_comboSFXs", new[] { SceneData.Sfx("sfx_combo_1"), SceneData.Sfx("sfx_combo_2"), SceneData.Sfx("sfx_combo_3") });
    }
}
