/*
 * Saves a UI element's layout and fade so they can be restored later. SetFrom records the values
 * from a RectTransform, and Sync writes them back to that or another RectTransform.
 */
using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A RectTransform's placement and its CanvasGroup's alpha, recorded by SetFrom and put back by
    /// Sync.
    /// </summary>
    [Serializable]
    public class TransformSnapshot
    {
        [SerializeField] private Vector2 _anchorMin;
        [SerializeField] private Vector2 _anchorMax;
        [SerializeField] private Vector2 _anchoredPosition;
        [SerializeField] private Vector2 _sizeDelta;
        [SerializeField] private Vector2 _pivot;
        /// <summary>
        /// These defaults leave an unset snapshot at unit scale, no rotation and full alpha.
        /// </summary>
        [SerializeField] private Vector3 _localScale = Vector3.one;
        [SerializeField] private Quaternion _localRotation = Quaternion.identity;
        [SerializeField] private float _alpha = 1f;

        public void SetFrom(RectTransform rt)
        {
            _anchorMin = rt.anchorMin;
            _anchorMax = rt.anchorMax;
            _anchoredPosition = rt.anchoredPosition;
            _sizeDelta = rt.sizeDelta;
            _pivot = rt.pivot;
            _localScale = rt.localScale;
            _localRotation = rt.localRotation;
            CanvasGroup group = rt.GetComponent<CanvasGroup>();
            // Without a CanvasGroup, the alpha is recorded as 1.
            _alpha = group != null ? group.alpha : 1f;
        }

        public void Sync(RectTransform rt, CanvasGroup group)
        {
            // Anchors and pivot are restored first because sizeDelta and anchoredPosition are
            // measured against them.
            rt.anchorMin = _anchorMin;
            rt.anchorMax = _anchorMax;
            rt.pivot = _pivot;
            rt.sizeDelta = _sizeDelta;
            rt.anchoredPosition = _anchoredPosition;
            rt.localScale = _localScale;
            rt.localRotation = _localRotation;
            // A null group skips the alpha. The caller passes the group; Sync does not look it up.
            if (group != null)
            {
                group.alpha = _alpha;
            }
        }
    }
}
