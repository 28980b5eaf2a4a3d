/*
 * Serialized per-match rule read by ProgressMonitor. It holds whether a group is a match, whether
 * the multiplier timer resets, whether the multiplier increases and how many laps are added.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchData {
    [SerializeField]
    private bool _isMatch;
    [SerializeField]
    private bool _resetMultiplier;
    [SerializeField]
    private bool _increaseMultiplier;
    [SerializeField]
    private int _lapsAdded;

    public bool IsMatch {
        get { return _isMatch; }
    }

    public bool ResetMultiplier {
        get { return _resetMultiplier; }
    }

    public bool IncreaseMultiplier {
        get { return _increaseMultiplier; }
    }

    public int LapsAdded {
        get { return _lapsAdded; }
    }
}
