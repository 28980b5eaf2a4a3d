/*
 * Setup writes the localized "txt_lapsplus" text for the given lap count into every TextMesh, then
 * plays the show animation.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class LapsVFX : MonoBehaviour
{
	[SerializeField]
	private TextMesh[] _texts;

	private Animation _animation;

	private const string _showAnimName = "Anim_LapsVFX_Show";


	private void Awake()
	{
		_animation = GetComponent<Animation>();
	}

	public void Setup(int laps)
	{
		var txt = "txt_lapsplus".Localize(laps);

		for (int i = 0; i < _texts.Length; i++)
		{
			_texts[i].text = txt;
		}

		_animation.Play(_showAnimName);
	}
}
