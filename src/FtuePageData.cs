/*
 * Read-only, Unity-serialized pair of integers: a game number and a page number.
 */
using System;
using UnityEngine;

[Serializable]
public class FtuePageData {
    [SerializeField]
    private int _game;
    [SerializeField]
    private int _page;
    public int Game {
        get { return _game; }
    }

    public int Page {
        get { return _page; }
    }

    public FtuePageData() {
    }
}
