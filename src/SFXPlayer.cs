/*
 * Plays sound clips through AudioSources added to this persistent object: a pool of 32 one-shot
 * sources and a managed pool of 4 looping ones. Each clip goes to the game or menu mixer group.
 * The pools are built in Start, so calls made before Start runs find them null.
 */
using UnityEngine;
using Lorrorio.Core;
using UnityEngine.Audio;

public class SFXPlayer : Lorrorio.Core.IndestructibleSingletonBehaviour<SFXPlayer>
{
	[SerializeField]
	private AudioMixerGroup _gameGroup;
	[SerializeField]
	private AudioMixerGroup _menuGroup;

	private Pool<AudioSource> _audioSources;
	private ManagedPool<AudioSource> _loopingSources;
	private AudioSource _voiceSource;

	private void Start ()
	{
		_audioSources = new Pool<AudioSource>(32, () => { return gameObject.AddComponent<AudioSource>(); });
		_loopingSources = new ManagedPool<AudioSource>(4, () =>
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.loop = true;
			return source;
		});

		_voiceSource = null;

		SetMute(!LocalSettings.UseSFX);
	}

	public void SetMute (bool mute)
	{
		// Muting is forced while the SFX setting is off, whatever the caller asks.
		bool effectiveMute = mute || !LocalSettings.UseSFX;
		_audioSources.ForEach((s) => { s.mute = effectiveMute; });
		_loopingSources.ForEach((s) => { s.mute = effectiveMute; });
	}

	public void PlayInGame (AudioClip clip, float pitch = 1.0f, bool isVoice = false)
	{
		Play(clip, pitch, false, true, isVoice);
	}
	public void PlayInMenu (AudioClip clip, float pitch = 1.0f)
	{
		Play(clip, pitch, false, false);
	}

	public AudioSource Play (AudioClip clip, float pitch = 1.0f, bool loop = false, bool inGame = true, bool isVoice = false)
	{
		// Only one voice clip plays at a time; a new voice request is dropped and returns null.
		if (isVoice && _voiceSource != null && _voiceSource.isPlaying)
		{
			return null;
		}

		AudioSource source = null;
		if (loop)
		{
			source = _loopingSources.Get();
		}
		else
		{
			// Up to three pooled sources are tried, stopping at the first idle one; if all are
			// busy, the last one fetched is restarted.
			for (int i = 0; i < 3; ++i)
			{
				source = _audioSources.Get();
				if (source != null && !source.isPlaying)
				{
					break;
				}
			}
		}

		if (source != null)
		{
			source.outputAudioMixerGroup = inGame ? _gameGroup : _menuGroup;
			source.clip = clip;
			source.pitch = pitch;
			source.Play();

			if(isVoice)
			{
				_voiceSource = source;
			}
		}
		return source;
	}

	public void Stop (AudioSource source)
	{
		if (source != null)
		{
			source.Stop();
			// Only looping sources go back to their managed pool here.
			if (source.loop)
			{
				_loopingSources.Free(source);
			}
		}
	}
}
