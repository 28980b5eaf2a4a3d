/*
 * On Awake, sets the Image's sprite to the first entry whose platform matches the running one;
 * with no match the sprite is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PlatformSwitchImage : MonoBehaviour {

	[SerializeField]
	private PlatformSprite[] _platformSprites;

	private void Awake() {
		Image img = GetComponent<Image>();
		for(int i = 0; i < _platformSprites.Length; i++) {
			PlatformSprite ps = _platformSprites[i];
			if(ps.Platform == Application.platform) {
				img.sprite = ps.Sprite;
				break;
			}
		}
	}

	[System.Serializable]
	private struct PlatformSprite {
		public RuntimePlatform Platform;
		public Sprite Sprite;
	}
}
