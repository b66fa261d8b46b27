/*
 * Checks the sound facade on Core.I against the settings and against the SoundManager's own
 * AudioSource children. Volumes are compared to the stored settings, BGM is tested through play,
 * fade-out and the clip cache, and SE through channel indices, looping and the end callback.
 */
using System.Linq;
using Cymemex.Framework;
using UnityEngine;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Goes past the facade into the hierarchy: the child named by track, then its idx-th
    /// AudioSource in child order, so playback state is read from the actual source.
    /// </summary>
    static AudioSource Channel(string track, int idx)
    {
        var sm = Core.I.GetComponentInChildren<SoundManager>();
        return sm.transform.Find(track).GetComponentsInChildren<AudioSource>()[idx];
    }

    [Fact]
    public void VolumesComeFromTheSettings()
    {
        GameRun.Boot();
        var setting = GameRun.App.gameSetting;
        var sound = Core.I.Sound;
        // Settings are held on a 0 to 100 scale and the facade exposes them as linear fractions,
        // so a BgmVolume of 70 reads back as 0.7, compared to three decimal places.
        Assert.Equal(setting.MasterVolume / 100f, sound.MasterVolumeByLinear, 3);
        Assert.Equal(setting.BgmVolume / 100f, sound.BgmVolumeByLinear, 3);
        Assert.Equal(sound.BgmVolumeByLinear, sound.BgmVolumeHolder, 3);
        Assert.Equal(setting.SeVolume / 100f, sound.SeVolumeByLinear, 3);
        Assert.Equal(setting.EnvironmentVolume / 100f, sound.EnvironmentVolumeByLinear, 3);
        Assert.Equal(setting.MasterVoiceVolume / 100f, sound.VoiceVolumeByLinear, 3);
    }

    [Fact]
    public void BgmPlaysFromTheCacheAndFadesOut()
    {
        GameRun.Boot();
        var sound = Core.I.Sound;
        sound.PlayBgm("BGM_020");
        var bgm = Channel("BGM", 0);
        Host.Step(2);
        Assert.True(bgm.isPlaying);
        Assert.True(bgm.loop);

        // Thirty steps into the one-second fade the source still plays at a middle volume; forty
        // steps later it has stopped.
        sound.StopBgm(1f);
        Host.Step(30);
        Assert.True(bgm.isPlaying);
        Assert.InRange(bgm.volume, 0.3f, 0.7f);
        Host.Step(40);
        Assert.False(bgm.isPlaying);

        // No clip is cached under this name, so the BGM source stays silent.
        sound.PlayBgm("BGM_999");
        Host.Step(1);
        Assert.False(bgm.isPlaying);

        // Once the clip is cached, the same name starts it.
        var cache = Core.I.GetComponentInChildren<SoundManager>();
        // Putting BGM_020's cached clip under the new name is enough for PlayBgm to find it, since
        // it looks clips up by name in the cache.
        cache.AddAudioClipCache("BGM_999", cache.GetAudioClipCache("BGM_020"));
        sound.PlayBgm("BGM_999");
        Host.Step(1);
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void SeRunsItsLengthThenCallsBack()
    {
        GameRun.Boot();
        var sound = Core.I.Sound;
        int done = -1;
        // PlaySe returns the channel it took: 0 first, then 1, and -1 for an unknown name. The
        // callback gets that channel index when the clip ends; it is still unset after 60 steps
        // and set after 130.
        int ch = sound.PlaySe("SE_001", false, 0f, idx => done = idx);
        Assert.Equal(0, ch);
        Assert.Equal(1, sound.PlaySe("SE_002"));
        Assert.Equal(-1, sound.PlaySe("SE_NONE"));
        Host.Step(60);
        Assert.True(Channel("SE", 0).isPlaying);
        Assert.Equal(-1, done);
        Host.Step(70);
        Assert.Equal(0, done);

        int stopped = -1;
        // A looping SE is still playing after 200 steps; StopSe ends it without calling the end
        // callback.
        ch = sound.PlaySe("SE_001", true, 0f, idx => stopped = idx);
        Host.Step(200);
        Assert.True(Channel("SE", ch).isPlaying);
        sound.StopSe(ch);
        Host.Step(2);
        Assert.False(Channel("SE", ch).isPlaying);
        Assert.Equal(-1, stopped);
    }
}
