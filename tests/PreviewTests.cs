// Jobs 1-4 (the 001_part effects) through the player's preview scene.
using UnityEngine;
using Xunit;
using XiaochuPlayer;

/// <summary>
/// Every test starts in the preview scene, loaded here on top of PlayerSession's fresh save.
/// </summary>
public class PreviewTests : PlayerSession
{
    public PreviewTests()
    {
        Commands.Run("scene preview");
    }

    [Fact]
    public void Job1_WaterOffsetRunsWithTimeAndAlphaIsSet()
    {
        Commands.Run("wait 2");
        Material m = Host.Find("Water").GetComponent<Renderer>().material;
        // The expected offset uses the same formula on Time.time; after the 2 s wait t is about 2,
        // and 1.4 × 0.15 = 0.21 clears the 0.2 check.
        float expected = Mathf.PingPong(Time.time * 0.7f, 100f) * 0.15f;
        Assert.True(expected > 0.2f);
        Assert.Equal(expected, m.mainTextureOffset.x, 4);
        Assert.Equal(expected, m.mainTextureOffset.y, 4);
        Assert.Equal(0.5f, m.color.a, 4);
        Assert.Equal(0.2f, m.color.r, 4);
        Assert.Equal(3f, m.mainTextureScale.x, 4);
        Assert.Contains("water: offset", Commands.Run("show"));
    }

    [Fact]
    public void Job2_ClickSwapsRainAndSnow()
    {
        PreviewScript ps = Host.Find("Preview").GetComponent<PreviewScript>();
        // Each click swaps which of the two weather effects is active.
        Commands.Run("click");
        Assert.False(ps.rainPrefab.activeSelf);
        Assert.True(ps.snowPrefab.activeSelf);
        Assert.True(ps.snowActive);
        Assert.Contains("snow: on", Commands.Run("show"));
        Commands.Run("click");
        Assert.True(ps.rainPrefab.activeSelf);
        Assert.False(ps.snowPrefab.activeSelf);
        Assert.True(ps.rainActive);
    }

    [Fact]
    public void Job3_HitParticleSplashesForHalfASecondAndIsDropped()
    {
        ParticleEmitter emitter = Host.Find("Drops").GetComponent<ParticleEmitter>();
        GameObject splash = null;
        // Frames are stepped one at a time, for up to 180 frames, until the first splash appears.
        for (int i = 0; i < 180 && splash == null; i++)
        {
            Host.Frame();
            splash = Host.Find("Splash(Clone)");
        }
        Assert.NotNull(splash);
        // The hit particle was set to 0 and is dropped on the next frame; none stays past maxEnergy.
        Host.Frame();
        foreach (Particle p in emitter.particles)
        {
            Assert.True(p.energy > 0f);
            // Two frames of slack allow for the frame in which each particle was emitted.
            Assert.True(p.energy <= emitter.maxEnergy + 2 * Time.deltaTime);
        }
        Commands.Run("wait 0.5");
        // Unity's overloaded == reports a destroyed object as null, so this checks that the splash
        // has been destroyed.
        Assert.True(splash == null);
        // Dropping keeps the count bounded: about one second's worth of drops.
        Commands.Run("wait 5");
        // The particle count stays between 1 and 8 because hit particles are dropped.
        Assert.InRange(emitter.particleCount, 1, 8);
    }

    [Fact]
    public void Job4_HitLogAfterMaxEnergy()
    {
        Commands.Run("wait 1");
        // The energy line is logged within the first second, before any hit.
        Assert.Contains(Host.Logs, l => l.StartsWith("Particle1energy is"));
        Assert.DoesNotContain("Hit Surface.", Host.Logs);
        Commands.Run("wait 1");
        Assert.Contains("Hit Surface.", Host.Logs);
        // an emitter with no live particle logs nothing and throws nothing
        Host.Find("HitProbe").GetComponent<ParticleEmitter>().particles = new Particle[0];
        Host.Logs.Clear();
        Commands.Run("wait 0.1");
        Assert.Empty(Host.Logs);
    }
}
