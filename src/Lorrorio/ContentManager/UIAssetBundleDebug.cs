/*
 * Draws an IMGUI overlay that summarises the asset bundle loads reported by ContentManager,
 * rebuilt on every OnGUI call. It shows a header with completion percentage, item counts and
 * memory totals, then one line per bundle that is in progress or has failed. The label lists and
 * the timestamp are static, so every instance shares them.
 */
using Lorrorio.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lorrorio.ContentManager {
	public class UIAssetBundleDebug : MonoBehaviour {
		public GUISkin skin;
		static string _headerLabel = string.Empty;
		static List<string> _itemLabelList = new List<string>();
		static List<string> _bodyLabelList = new List<string>();
		static DateTime _processingDateTime = DateTime.Now;
		/// <summary>
		/// How long the overlay stays visible after the last in-progress bundle was seen.
		/// </summary>
		static TimeSpan fadeTimeSpan = new TimeSpan(0, 0, 0, 15);

		void Awake() {
			if (skin == null) {
			}
		}

		void OnGUI() {
			GUI.skin = skin;
			// An empty label first, which pushes the overlay's text down one line.
			GUILayout.Label(string.Empty);
			var infoList = ContentManager.Instance.FindAssetBundleInfoList();
			var itemCount = infoList.Count();
			if (itemCount > 0) {
				var itemCompleteCount = infoList.Count(x => x.BundleLoadState == BundleLoadState.Success);
				// Share of bundles in the Success state; for example, 3 of 4 gives 0.75, shown as
				// 75%. The itemCount > 0 check keeps this from dividing by zero.
				var percentage = ((float)itemCompleteCount / (float)itemCount);
				var currentSizeInBytes = infoList.Sum(x => x.CurrentSizeInBytes);
				var maxSizeInBytes = infoList.Sum(x => x.MaxSizeInBytes);
				_headerLabel = string.Format("[AssetBundleManager] [{0}%] Items: [{1}/{2}] Memory: [{3}/{4}]", Mathf.Round(percentage * 100f), itemCompleteCount, itemCount, currentSizeInBytes.ToFileSize(), maxSizeInBytes.ToFileSize());

				var showBody = false;
				_bodyLabelList.Clear();

				foreach (AssetBundleInfo assetBundleInfo in infoList) {
					// One scratch list is reused for each bundle: id and state padded with dots to
					// 20 characters, then progress or error, joined by spaces.
					_itemLabelList.Clear();
					_itemLabelList.Add(string.Format("[{0}] [{1}]", assetBundleInfo.Id, assetBundleInfo.BundleLoadState.ToString()).PadRight(20, '.'));
					switch (assetBundleInfo.BundleLoadState) {
						case BundleLoadState.InProgress: {
							// Seeing any in-progress bundle restarts the fade window.
							_processingDateTime = DateTime.Now;
							_itemLabelList.Add(string.Format("[{0}]", (Mathf.RoundToInt(assetBundleInfo.Progress * 100) + "%")));
							_bodyLabelList.Add(string.Join(" ", _itemLabelList.ToArray()));
						}
						break;
						case BundleLoadState.Failure: {
							showBody = true;
							_itemLabelList.Add(string.Format("-> <color=red>{0}</color>", assetBundleInfo.Error));
							_bodyLabelList.Add(string.Join(" ", _itemLabelList.ToArray()));
						}
						break;
					}
				}

				// Any failure keeps the overlay drawn. Otherwise it draws only within 15 seconds
				// of _processingDateTime, the last time a bundle was seen in progress.
				if (showBody || DateTime.Now - _processingDateTime < fadeTimeSpan) {
					GUILayout.Label(_headerLabel);
					for (var index = 0; index < _bodyLabelList.Count; index++) {
						GUILayout.Label(_bodyLabelList[index]);
					}
				}
			}
			else {
				_headerLabel = string.Empty;
			}
		}
	}
}
