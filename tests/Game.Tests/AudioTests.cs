/*
 * Boots the game and checks the audio services through their public calls: the music player's
 * random clip, fades and music setting, pooled one-shot, looping and single-voice effects, sound
 * data that picks a clip and pitch, and mixer snapshot changes while time is frozen. Each test
 * drives time in frames and reads the resulting AudioSource and AudioMixer state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests : EngineTest
{
    private static AudioClip Clip(string name, float seconds)
    {
        // Builds a mono 44.1 kHz clip, so Clip(name, 1f) holds 44100 samples and lasts one second.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    [Fact]
    public void MusicPlayer_PlaysARandomClipFadesToAVolumeAndStops()
    {
        BootGame();
        MusicPlayer player = MusicPlayer.Instance;
        AudioSource source = player.GetComponent<AudioSource>();

        player.Play(0.5f, 0.5f);
        Frames(5);
        Assert.True(source.isPlaying && source.loop);
        Assert.StartsWith("music_", source.clip.name);
        Assert.Equal("Music", source.outputAudioMixerGroup.name);
        // Five frames in, the fade has only begun, so the volume is still above the 0.5 it is
        // heading to.
        Assert.InRange(source.volume, 0.6f, 0.99f);
        // The menu's music is playing: another clip fades it out first.
        Frames(35);
        Assert.Equal(0.5f, source.volume);

        player.Stop(0.5f);
        Frames(20);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, source.volume);

        // Played again while a stop still fades out, the same clip plays on.
        player.Set("_clips", new[] { source.clip });
        player.Play(0.5f, 0.5f);
        Frames(20);
        player.Stop(0.5f);
        Frames(5);
        player.Play(0.5f, 0.5f);
        Frames(40);
        Assert.True(source.isPlaying);
        Assert.Equal(0.5f, source.volume);
    }

    [Fact]
    public void MusicPlayer_MuteFollowsTheMusicSetting()
    {
        LocalSettings.UseMusic = false;
        BootGame();
        MusicPlayer player = MusicPlayer.Instance;
        AudioSource source = player.GetComponent<AudioSource>();
        Assert.True(source.mute);

        player.SetMute(false);
        // While the setting is off, the unmute request is ignored, but the volume set meanwhile is
        // kept and shows once unmuted.
        player.SetVolume01(0.3f);
        Assert.True(source.mute);

        LocalSettings.UseMusic = true;
        player.SetMute(false);
        Assert.False(source.mute);
        Assert.Equal(0.3f, source.volume);
    }

    [Fact]
    public void SFXPlayer_PlaysOneShotsFromItsPoolAndLoopsFromTheLoopingPool()
    {
        BootGame();
        SFXPlayer player = SFXPlayer.Instance;
        AudioClip clip = Clip("pop", 1f);

        AudioSource first = player.Play(clip, 1.2f);
        // With the fourth argument false the source goes to the Menu group instead of Game.
        AudioSource second = player.Play(clip, 1f, false, false);
        Assert.NotSame(first, second);
        Assert.True(first.isPlaying && !first.loop && second.isPlaying);
        Assert.Equal(1.2f, first.pitch);
        Assert.Equal("Game", first.outputAudioMixerGroup.name);
        Assert.Equal("Menu", second.outputAudioMixerGroup.name);

        AudioSource loop = player.Play(clip, 1f, true);
        // Sixty frames outlast the one-second one-shot, which has stopped, while the looping
        // source goes on.
        Frames(60);
        Assert.True(loop.loop && loop.isPlaying);
        Assert.False(first.isPlaying);

        player.Stop(loop);
        Assert.False(loop.isPlaying);
        // A stopped looping source is free again, so the next looping Play returns the same one.
        Assert.Same(loop, player.Play(clip, 1f, true));
    }

    [Fact]
    public void SFXPlayer_PlaysOneVoiceAtATime()
    {
        BootGame();
        SFXPlayer player = SFXPlayer.Instance;
        AudioClip voice = Clip("voice", 1f);

        Assert.NotNull(player.Play(voice, 1f, false, true, true));
        // A second voice is refused while the first plays, yet a plain one-shot of the same clip
        // still gets a source.
        Assert.Null(player.Play(voice, 1f, false, true, true));
        Assert.NotNull(player.Play(voice, 1f));

        Frames(31);
        Assert.NotNull(player.Play(voice, 1f, false, true, true));
    }

    [Fact]
    public void SFXData_PlaysOneOfItsClipsAtAPitchInItsRange()
    {
        BootGame();
        AudioClip[] clips = { Clip("hit_a", 1f), Clip("hit_b", 1f) };
        SFXData sfx = new SFXData().Set("_clips", clips).Set("_minPitch", 0.8f).Set("_maxPitch", 1.2f);

        sfx.Play(0.5f);
        AudioSource source = SFXPlayer.Instance.GetComponents<AudioSource>().Single(s => s.isPlaying);
        Assert.Contains(source.clip, clips);
        Assert.InRange(source.pitch, 0.8f, 1.2f);
        Assert.Equal(0.5f, source.volume);
        Assert.Equal("Game", source.outputAudioMixerGroup.name);

        sfx.Stop();
        Assert.False(source.isPlaying);
        // Stop also puts the source's volume back to 1 from the 0.5 it played at.
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void AudioManager_TransitionsSnapshotsOnRealTimeAndIgnoresTheSameOneTwice()
    {
        BootGame();
        AudioManager manager = AudioManager.Instance;
        AudioMixer mixer = manager.MenuSnapshot.audioMixer;
        Assert.Same(manager.MenuSnapshot, mixer.currentSnapshot);

        manager.Snapshot = manager.GameSnapshot;
        // Time scale 0 freezes scaled time, so the progress after eight frames shows the
        // transition runs on unscaled time.
        Time.timeScale = 0f;
        Frames(8);
        Assert.Same(manager.GameSnapshot, mixer.currentSnapshot);
        Assert.Equal(0.53f, mixer.transitionProgress01, 2);

        manager.Snapshot = manager.GameSnapshot;
        // Setting the same snapshot again or null changes neither the current snapshot nor the
        // transition progress.
        manager.Snapshot = null;
        Assert.Same(manager.GameSnapshot, manager.Snapshot);
        Assert.Equal(0.53f, mixer.transitionProgress01, 2);
    }
}
