using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests : EngineTest
{
    private readonly AudioMixer _mixer = new AudioMixer("Master");

    [Fact]
    public void MusicPlayer_PlaysARandomClipFadesToAVolumeAndStops()
    {
        AudioClip[] clips = { SceneObjects.Clip("music_a", 60f), SceneObjects.Clip("music_b", 60f) };
        AudioMixerGroup group = new AudioMixerGroup(_mixer, "Music");
        MusicPlayer player = SceneObjects.Make<MusicPlayer>("_clips", clips, "_musicGroup", group);
        Frames(1);
        AudioSource source = player.GetComponent<AudioSource>();

        player.Play(0.5f, 0.5f);
        Frames(5);
        Assert.True(source.isPlaying && source.loop);
        Assert.Contains(source.clip, clips);
        Assert.Same(group, source.outputAudioMixerGroup);
        Assert.InRange(source.volume, 0.6f, 0.99f);
        Frames(15);
        Assert.Equal(0.5f, source.volume);

        player.Stop(0.5f);
        Frames(20);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, source.volume);
    }

    [Fact]
    public void MusicPlayer_MuteFollowsTheMusicSetting()
    {
        LocalSettings.UseMusic = false;
        MusicPlayer player = SceneObjects.Make<MusicPlayer>();
        Frames(1);
        AudioSource source = player.GetComponent<AudioSource>();
        Assert.True(source.mute);

        player.SetMute(false);
        player.SetVolume01(0.3f);
        Assert.True(source.mute);

        LocalSettings.UseMusic = true;
        player.SetMute(false);
        Assert.False(source.mute);
        Assert.Equal(0.3f, source.volume);
    }

    private SFXPlayer MakeSFXPlayer(out AudioMixerGroup game, out AudioMixerGroup menu)
    {
        game = new AudioMixerGroup(_mixer, "Game");
        menu = new AudioMixerGroup(_mixer, "Menu");
        SFXPlayer player = SceneObjects.Make<SFXPlayer>("_gameGroup", game, "_menuGroup", menu);
        Frames(1);
        return player;
    }

    [Fact]
    public void SFXPlayer_PlaysOneShotsFromItsPoolAndLoopsFromTheLoopingPool()
    {
        SFXPlayer player = MakeSFXPlayer(out AudioMixerGroup game, out AudioMixerGroup menu);
        AudioClip clip = SceneObjects.Clip("pop", 1f);

        AudioSource first = player.Play(clip, 1.2f);
        AudioSource second = player.Play(clip, 1f, false, false);
        Assert.NotSame(first, second);
        Assert.True(first.isPlaying && !first.loop && second.isPlaying);
        Assert.Equal(1.2f, first.pitch);
        Assert.Same(game, first.outputAudioMixerGroup);
        Assert.Same(menu, second.outputAudioMixerGroup);

        AudioSource loop = player.Play(clip, 1f, true);
        Frames(60);
        Assert.True(loop.loop && loop.isPlaying);
        Assert.False(first.isPlaying);

        player.Stop(loop);
        Assert.False(loop.isPlaying);
        Assert.Same(loop, player.Play(clip, 1f, true));
    }

    [Fact]
    public void SFXPlayer_PlaysOneVoiceAtATime()
    {
        SFXPlayer player = MakeSFXPlayer(out _, out _);
        AudioClip voice = SceneObjects.Clip("voice", 1f);

        Assert.NotNull(player.Play(voice, 1f, false, true, true));
        Assert.Null(player.Play(voice, 1f, false, true, true));
        Assert.NotNull(player.Play(voice, 1f));

        Frames(31);
        Assert.NotNull(player.Play(voice, 1f, false, true, true));
    }

    [Fact]
    public void SFXData_PlaysOneOfItsClipsAtAPitchInItsRange()
    {
        SFXPlayer player = MakeSFXPlayer(out AudioMixerGroup game, out _);
        AudioClip[] clips = { SceneObjects.Clip("hit_a", 1f), SceneObjects.Clip("hit_b", 1f) };
        SFXData sfx = SceneObjects.Set(new SFXData(), "_clips", clips, "_minPitch", 0.8f, "_maxPitch", 1.2f);

        sfx.Play(0.5f);
        AudioSource source = player.GetComponents<AudioSource>().Single(s => s.isPlaying);
        Assert.Contains(source.clip, clips);
        Assert.InRange(source.pitch, 0.8f, 1.2f);
        Assert.Equal(0.5f, source.volume);
        Assert.Same(game, source.outputAudioMixerGroup);

        sfx.Stop();
        Assert.False(source.isPlaying);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void AudioManager_TransitionsSnapshotsOnRealTimeAndIgnoresTheSameOneTwice()
    {
        AudioMixerSnapshot menu = new AudioMixerSnapshot(_mixer, "Menu");
        AudioMixerSnapshot game = new AudioMixerSnapshot(_mixer, "Game");
        AudioManager manager = SceneObjects.Make<AudioManager>("_mixer", _mixer, "_menuSnapshot", menu, "_gameSnapshot", game,
            "_pauseSnapshot", new AudioMixerSnapshot(_mixer, "Pause"), "_transitionDuration", 1f);
        Frames(1);
        Assert.Same(menu, _mixer.currentSnapshot);

        manager.Snapshot = manager.GameSnapshot;
        Time.timeScale = 0f;
        Frames(15);
        Assert.Same(game, _mixer.currentSnapshot);
        Assert.Equal(0.5f, _mixer.transitionProgress01, 2);

        manager.Snapshot = game;
        manager.Snapshot = null;
        Assert.Same(game, manager.Snapshot);
        Assert.Equal(0.5f, _mixer.transitionProgress01, 2);
    }
}
