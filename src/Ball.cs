/*
 * Shows a pooled ball that takes its look from a BallData and plays its animation clips in
 * coroutines. Create takes an instance from GamePool, and Setup copies the data's colours,
 * caption, overlay and launcher gradients onto the renderers, then resets the pose. Switch and
 * Merge play an "in" clip, apply the new data, then play an "out" clip. MoveToLocalZero eases the
 * ball back to its parent's origin. Animating stays true while these run, and Consume waits until
 * it clears.
 */
using System.Collections;
using Lorrorio.Core;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Ball : MonoBehaviour
{
	/// <summary>
	/// Set only by Setup, so it changes mid-animation during Switch and Merge.
	/// </summary>
	public BallData Data { get; private set; }
	/// <summary>
	/// True while a clip coroutine runs; ConsumeCR polls it before starting.
	/// </summary>
	public bool Animating { get; private set; }

	[SerializeField]
	private SpriteRenderer _coloredRenderer;
	[SerializeField]
	private TextMesh _captionText;
	[SerializeField]
	private SpriteRenderer _overlayRenderer;
	[SerializeField]
	private ParticleSystem _overlayVFX;
	[SerializeField]
	private TrailRenderer _launcherTrail;
	[SerializeField]
	private ParticleSystem _launcherVFX;
	/// <summary>
	/// Chosen by merge combo, capped at the last entry.
	/// </summary>
	[SerializeField]
	private AutoVFX[] _mergeVFXs;

	private Animation _animation;

	private const string _resetAnimName = "Anim_Ball_Reset";
	private const string _launchInAnimName = "Anim_Ball_Launch_In";
	private const string _launchOutAnimName = "Anim_Ball_Launch_Out";
	private const string _spawnAnimName = "Anim_Ball_Spawn";
	private const string _mergeInAnimName = "Anim_Ball_Merge_In";
	private const string _mergeOutAnimName = "Anim_Ball_Merge_Out";
	private const string _switchInAnimName = "Anim_Ball_Switch_In";
	private const string _switchOutAnimName = "Anim_Ball_Switch_Out";
	private const string _consumeAnimName = "Anim_Ball_Consume";

	private void Awake()
	{
		_animation = GetComponent<Animation>();
	}

	/// <summary>
	/// Setup rewrites every visual field, so a recycled instance shows only the new data.
	/// </summary>
	public static Ball Create(Ball prefab, BallData data)
	{
		GameObject instGO = GamePool.Instance.Get(prefab.gameObject);
		return instGO.GetComponent<Ball>().Setup(data);
	}

	private Ball Setup(BallData data)
	{
		Data = data;
		Animating = false;

		_coloredRenderer.color = Data.Color;
		_captionText.text = data.Caption;
		_captionText.color = data.FontColor;
		_captionText.characterSize = data.CharacterSize;

		_overlayRenderer.gameObject.SetActive(data.UseOverlay);
		_overlayRenderer.color = data.OverlayColor;
		_overlayVFX.gameObject.SetActive(data.UseOverlay);
		// MainModule is a handle, so setting startColor on this local changes the particle system
		// itself; the same local is reused for the launcher VFX below.
		ParticleSystem.MainModule main = _overlayVFX.main;
		main.startColor = new ParticleSystem.MinMaxGradient(data.OverlayVFXGradient);

		_launcherTrail.colorGradient = data.LauncherTrailGradient;
		main = _launcherVFX.main;
		main.startColor = new ParticleSystem.MinMaxGradient(data.LauncherVFXGradient);

		ResetAnimation();

		return this;
	}

	private void SetLauncherTrailAndVFXEnabled(bool enabled)
	{
		_launcherTrail.enabled = enabled;
		if (enabled)
		{
			_launcherVFX.Play(true);
		}
		else
		{
			_launcherVFX.Stop(true);
		}
	}

	private void OnEnable()
	{
		GameEvents.OnGameOver += OnGameOver;
	}
	private void OnDisable()
	{
		GameEvents.OnGameOver -= OnGameOver;
	}
	private void OnGameOver(GameResults gr)
	{
		SetLauncherTrailAndVFXEnabled(false);
	}

	/// <summary>
	/// Stopping first and sampling the reset clip at time 0 restores the default pose instantly,
	/// without playing anything.
	/// </summary>
	private void ResetAnimation()
	{
		_animation.Stop();
		_animation.GetClip(_resetAnimName).SampleAnimation(gameObject, 0);
	}

	public bool IsMatch(Ball other)
	{
		// Only Points are compared, so balls with different colours but equal points still match;
		// a null other gives false.
		return (other != null && other.Data.Points == Data.Points);
	}

	public void Spawn(bool onLauncher)
	{
		SetLauncherTrailAndVFXEnabled(onLauncher);
		_animation.Play(_spawnAnimName);
	}

	public void Switch(BallData newData)
	{
		StartCoroutine(InSetupOutAnimCR(newData, _switchInAnimName, _switchOutAnimName));
	}

	/// <summary>
	/// Runs in clip, Setup, optional pooled VFX at the ball's position, out clip, reset, each clip
	/// waited on frame by frame.
	/// </summary>
	private IEnumerator InSetupOutAnimCR(BallData newData, string inKey, string outKey, AutoVFX vfx = null, Gradient vfxColor = null)
	{
		Animating = true;

		_animation.Play(inKey);
		while (_animation.isPlaying)
		{
			yield return null;
		}

		// Setup resets animation and sets Animating false, so it is set true again here until the
		// out clip ends.
		Setup(newData);
		Animating = true;

		// Null when no merge effects are set or the caller is Switch; vfxColor is then ignored.
		if (vfx != null)
		{
			GameObject vfxGO = GamePool.Instance.Get(vfx.gameObject);
			vfxGO.transform.position = transform.position;

			ParticleSystem[] pss = vfxGO.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < pss.Length; ++i)
			{
				ParticleSystem.MainModule main = pss[i].main;
				main.startColor = new ParticleSystem.MinMaxGradient(vfxColor);
			}
		}

		_animation.Play(outKey);
		while (_animation.isPlaying)
		{
			yield return null;
		}

		ResetAnimation();

		Animating = false;
	}

	public void Free()
	{
		GamePool.Instance.Free(gameObject);
	}

	public void Merge(BallData newData, int combo)
	{
		// The combo is mapped to an index of combo - 1, clamped to the array: combo 1 uses entry
		// 0, and combo 5 with three effects uses entry 2.
		StartCoroutine(InSetupOutAnimCR(newData, _mergeInAnimName, _mergeOutAnimName,
			_mergeVFXs.Length > 0 ? _mergeVFXs[Mathf.Clamp(combo - 1, 0, _mergeVFXs.Length - 1)] : null, newData.MergeVFXGradient));
	}

	public void MoveToLocalZero(float speed, bool playAnimations)
	{
		SetLauncherTrailAndVFXEnabled(false);
		ResetAnimation();
		StartCoroutine(MoveToLocalZeroCR(speed, playAnimations));
	}

	private IEnumerator MoveToLocalZeroCR(float speed, bool playAnimations)
	{
		Animating = true;

		if (playAnimations)
		{
			_animation.Play(_launchInAnimName);
			while (_animation.isPlaying)
			{
				yield return null;
			}
		}

		Vector3 from = transform.localPosition;
		Vector3 to = Vector3.zero;
		// Time is distance over speed, with speed taken as absolute and at least 0.001: from
		// (3,4,0) at speed 10 this gives 5 / 10 = 0.5.
		Duration duration = new Duration((to - from).magnitude / Mathf.Max(0.001f, Mathf.Abs(speed)), false);
		while (!duration.IsDone())
		{
			float p = duration.GetProgress01();
			float x = Mathfx.Hermite(from.x, to.x, p);
			float y = Mathfx.Hermite(from.y, to.y, p);
			// Only x and y are eased; z jumps to the target at once.
			transform.localPosition = new Vector3(x, y, to.z);
			yield return null;
		}
		// Snaps to exactly zero, since the last eased frame can stop short of it.
		transform.localPosition = to;

		if (playAnimations)
		{
			_animation.Play(_launchOutAnimName);
			while (_animation.isPlaying)
			{
				yield return null;
			}
		}

		ResetAnimation();

		Animating = false;
	}

	public void Consume()
	{
		StartCoroutine(ConsumeCR());
	}

	private IEnumerator ConsumeCR()
	{
		// Waiting keeps the consume clip from cutting into a running switch, merge or move.
		while (Animating)
		{
			yield return null;
		}

		Animating = true;

		_animation.Play(_consumeAnimName);
		while (_animation.isPlaying)
		{
			yield return null;
		}

		Animating = false;
	}
}
