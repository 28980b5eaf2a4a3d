/*
 * Shows the player's XP level as a localized title, the laps to the next level and two progress
 * bars; Setup sets everything at once without effects, and SetXP updates it, playing a level-up
 * sound and effect when the level changes.
 */
using Lorrorio.Core;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;

public class UIXPIndicator : MonoBehaviour {

	[SerializeField]
	private FlowLocalizedText _title;
	[SerializeField]
	private Text _nextLevelLaps;
	[SerializeField]
	private ProgressBar _baseProgressBar;
	[SerializeField]
	private ProgressBar _changeProgressBar;
	[SerializeField]
	private Color[] _baseProgressBarLevelColors;
	[SerializeField]
	private Color[] _changeProgressBarLevelColors;

	[SerializeField]
	private SFXData _levelUpSFX;
	[SerializeField]
	private ParticleSystem _levelUpVFX;

	/// <summary>
	/// These hold the last XP and level shown; SetXP compares against _currentLevel to detect a
	/// level change, so Setup must run first.
	/// </summary>
	private int _currentXP;
	private int _currentLevel;

	private void Awake() {
		_title.SetTextKey("txt_leveltitle");
	}

	public void Setup(int currentXP) {
		XPData xpData = SingletonBehaviour<LiveBalancingManager>.Instance.Data.XPData;
		_currentXP = currentXP;
		_currentLevel = xpData.GetLevel(_currentXP);
		SetNextLevelLaps(_currentLevel == xpData.GetMaxLevel(), xpData.GetXPLevelData(_currentXP).StartLaps, xpData.GetNextXPLevelData(_currentXP).StartLaps);
		SetTitle(xpData.GetVisualLevel(_currentXP), xpData.GetXPLevelData(_currentXP).StartLaps);
		SetProgressBarsColors(_currentLevel);
		_baseProgressBar.SetValue01(xpData.GetNextLevelProgress01(currentXP), false, 0f);
		_changeProgressBar.SetValue01(xpData.GetNextLevelProgress01(currentXP), false, 0f);
		// Stopping, clearing and rewinding leaves the effect ready to play from the start at the
		// next level change.
		if(_levelUpVFX != null) {
			_levelUpVFX.Stop(true);
			_levelUpVFX.Clear(true);
			_levelUpVFX.time = 0f;
		}
	}

	private void SetTitle(int level, int laps) {
		_title.FormatText(level, laps);
	}

	private void SetNextLevelLaps(bool max, int current, int next) {
		// Example: current 10 and next 15 give +5; Abs makes the order of the two irrelevant.
		_nextLevelLaps.text = max ? "MAX" : $"+{Mathf.Abs(next - current)}";
	}

	private void SetProgressBarsColors(int level) {
		// The level picks the color, clamped to the array: level 7 with 4 colors uses the last
		// one, and an empty array gives white.
		_baseProgressBar.SetColor(_baseProgressBarLevelColors.Length > 0 ? _baseProgressBarLevelColors[Mathf.Clamp(level, 0, _baseProgressBarLevelColors.Length - 1)] : Color.white);
		_changeProgressBar.SetColor(_changeProgressBarLevelColors.Length > 0 ? _changeProgressBarLevelColors[Mathf.Clamp(level, 0, _changeProgressBarLevelColors.Length - 1)] : Color.white);
	}

	public void SetXP(int xp) {
		XPData xpData = SingletonBehaviour<LiveBalancingManager>.Instance.Data.XPData;
		int newLevel = xpData.GetLevel(xp);
		SetNextLevelLaps(newLevel == xpData.GetMaxLevel(), xpData.GetXPLevelData(xp).StartLaps, xpData.GetNextXPLevelData(xp).StartLaps);
		if(newLevel != _currentLevel) {
			SetTitle(xpData.GetVisualLevel(xp), xpData.GetXPLevelData(xp).StartLaps);
			SetProgressBarsColors(newLevel);
			// The base bar drops to zero at a level change and otherwise keeps its value from
			// Setup or the last level change, while the change bar follows the new progress.
			_baseProgressBar.SetValue01(0f, false, 0f);
			_levelUpSFX.Play(1f);
			if(_levelUpVFX != null) {
				_levelUpVFX.Play(true);
			}
		}
		_changeProgressBar.SetValue01(xpData.GetNextLevelProgress01(xp), false, 0f);
		_currentXP = xp;
		_currentLevel = newLevel;
	}
}
