/*
 * Floating score popup. Create takes a pooled instance, places it at the given point shifted by
 * _zOffset on z and writes "+points" into every text mesh. It then plays the spawn animation and
 * returns itself to the pool once the animation stops.
 */
using Lorrorio.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class PointsVFX : MonoBehaviour {
    [SerializeField]
    private TextMesh[] _texts;

    private Animation _animation;

    private const string _spawnAnimName = "Anim_PointsVFX_Spawn";
    [SerializeField]
    private float _zOffset = -2.0f;

    private void Awake() {
        _animation = GetComponent<Animation>();
    }

    public static PointsVFX Create(PointsVFX prefab, int points, Vector3 worldPos) {
        GameObject go = GamePool.Instance.Get(prefab.gameObject, 4);
        return go.GetComponent<PointsVFX>().Setup(points, worldPos);
    }

    private PointsVFX Setup(int points, Vector3 worldPos) {
        transform.position = new Vector3(worldPos.x, worldPos.y, worldPos.z + _zOffset);
        string text = string.Format("+{0}", points);
        for (int i = 0; i < _texts.Length; ++i) {
            _texts[i].text = text;
        }

        StartCoroutine(SpawnCR());
        return this;
    }

    private IEnumerator SpawnCR() {
        // Sampling frame zero first puts a reused instance back in its starting pose before
        // playback.
        _animation.GetClip(_spawnAnimName).SampleAnimation(gameObject, 0.0f);
        _animation.Play(_spawnAnimName);
        while(_animation.isPlaying) {
            yield return null;
        }

        GamePool.Instance.Free(gameObject);
    }
}
