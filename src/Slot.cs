/*
 * Grid cell holding at most one ball, linked to other cells through three serialized neighbor
 * groups: high, equal and low. Awake merges all three groups into one list used by the match
 * flood-fill. The high group alone serves cascading, and the low group serves the empty-neighbor
 * search.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour {
    [SerializeField]
    private Slot[] _highNeighbors;
    [SerializeField]
    private Slot[] _equalNeighbors;
    [SerializeField]
    private Slot[] _lowNeighbors;

    private List<Slot> _neighbors;

    public Vector3 Pos {
        get { return transform.position; }
    }

    public Ball Ball { get; private set; }

    private void Awake() {
        _neighbors = new List<Slot>();
        _neighbors.AddRange(_highNeighbors);
        _neighbors.AddRange(_equalNeighbors);
        _neighbors.AddRange(_lowNeighbors);
    }

    public void Assign(Ball ball) {
        Ball = ball;
    }

    public bool IsBorder() {
        // A null or empty high list counts as border.
        return _highNeighbors == null || _highNeighbors.Length == 0;
    }

    public void FillMatches(List<Slot> matches, Ball ball) {
        // Recursive flood-fill in which each slot is added before its neighbors are visited, so
        // the Contains check stops revisits. An empty slot or a non-matching ball ends that
        // branch.
        if(Ball != null && Ball.IsMatch(ball)) {
            matches.Add(this);
            for (int i = 0; i < _neighbors.Count; ++i) {
                Slot neighbor = _neighbors[i];
                if(!matches.Contains(neighbor)) {
                    neighbor.FillMatches(matches, ball);
                }
            }
        }
    }

    /// <summary>
    /// Returns the empty low neighbor nearest to start by squared distance, or null if all are
    /// occupied; ties keep the first.
    /// </summary>
    public Slot GetLowClosestEmptyNeighbor(Vector3 start) {
        Slot closest = null;
        float minSqrDist = float.MaxValue;
        for (int i = 0; i < _lowNeighbors.Length; ++i) {
            Slot neighbor = _lowNeighbors[i];
            if(neighbor.Ball == null) {
                float sqrDist = (neighbor.Pos - start).sqrMagnitude;
                if(sqrDist < minSqrDist) {
                    minSqrDist = sqrDist;
                    closest = neighbor;
                }
            }
        }

        return closest;
    }

    public Slot GetHighCascadingNeighbor() {
        Slot highest = null;
        for (int i = 0; i < _highNeighbors.Length; ++i) {
            Slot neighbor = _highNeighbors[i];
            if(neighbor.Ball != null) {
                // The strict comparison keeps the first neighbor when points are equal.
                if(highest == null || highest.Ball.Data.Points < neighbor.Ball.Data.Points) {
                    highest = neighbor;
                }
            }
        }

        return highest;
    }

    public void SpawnBall() {
        if(Ball != null) {
            Ball.transform.SetParent(transform, false);
            Ball.transform.localPosition = Vector3.zero;
            Ball.Spawn(false);
        }
    }

    public void Cleanup() {
        if(Ball != null) {
            Ball.Free();
            Ball = null;
        }
    }
}
