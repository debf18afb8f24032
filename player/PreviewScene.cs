// The `preview` scene: the 001_part effects (water, rain/snow, splash particles, hit log), built as the scene would be.
using System.Globalization;
using UnityEngine;

namespace XiaochuPlayer
{
    /// <summary>
    /// Builds the preview scene and reports its state. Register binds the scene name to Build,
    /// registers the Splash prefab that Build loads, and adds Show to Commands.ShowExtras. Build
    /// makes a tinted water mesh, a PreviewScript with rain and snow objects, an emitter of drops
    /// carrying a splash script, and a probe emitter holding one particle watched by ParticleHit.
    /// Show returns null outside the preview scene; otherwise it reads the water material, the rain
    /// and snow states, the drop count and the Splash clones.
    /// </summary>
    public static class PreviewScene
    {
        public const string SplashPrefab = "Preview/Splash";

        public static void Register()
        {
            Host.RegisterScene("preview", Build);
            // Build loads this through Resources.Load and casts it to GameObject; copies of it are
            // named Splash(Clone), the name Show counts.
            Host.RegisterPrefab(SplashPrefab, () => new GameObject("Splash"));
            Commands.ShowExtras.Add(Show);
        }

        static void Build()
        {
            GameObject water = new GameObject("Water");
            MeshRenderer r = water.AddComponent<MeshRenderer>();
            r.material = new Material();
            r.material.color = new Color(0.2f, 0.5f, 0.8f, 1f);
            water.AddComponent<WaterMovement>();

            PreviewScript ps = new GameObject("Preview").AddComponent<PreviewScript>();
            ps.rainPrefab = new GameObject("Rain");
            ps.snowPrefab = new GameObject("Snow");
            // Snow starts inactive, so Show first reports rain on and snow off.
            ps.snowPrefab.SetActive(false);

            // Drops: one whose energy passes maxEnergy has hit the water and splashes.
            GameObject drops = new GameObject("Drops");
            ParticleEmitter emitter = drops.AddComponent<ParticleEmitter>();
            emitter.minEmission = 4;
            emitter.maxEmission = 6;
            emitter.maxEnergy = 1f;
            SplashScript_Legacy splash = drops.AddComponent<SplashScript_Legacy>();
            splash.splash = ((GameObject)Resources.Load(SplashPrefab)).transform;

            // One particle that is watched for its hit.
            GameObject probe = new GameObject("HitProbe");
            ParticleEmitter probeEmitter = probe.AddComponent<ParticleEmitter>();
            // With emission off, Emit(1) makes exactly one particle.
            probeEmitter.emit = false;
            probeEmitter.maxEnergy = 1.5f;
            probeEmitter.Emit(1);
            probe.AddComponent<ParticleHit>();
        }

        static string Show()
        {
            if (Application.loadedLevelName != "preview") return null;
            Material m = Host.Find("Water").GetComponent<Renderer>().material;
            // InvariantCulture keeps a decimal point in any locale; F3 turns 0.12345 into 0.123.
            string s = string.Format(CultureInfo.InvariantCulture, "water: offset ({0:F3}, {1:F3}) alpha {2:F2} tiling ({3:F1}, {4:F1})\n",
                m.mainTextureOffset.x, m.mainTextureOffset.y, m.color.a, m.mainTextureScale.x, m.mainTextureScale.y);
            PreviewScript ps = Host.Find("Preview").GetComponent<PreviewScript>();
            s += "rain: " + (ps.rainPrefab.activeSelf ? "on" : "off") + "\n";
            s += "snow: " + (ps.snowPrefab.activeSelf ? "on" : "off") + "\n";
            // the falling drops and the splashes of those that hit the water
            s += "drops: " + Host.Find("Drops").GetComponent<ParticleEmitter>().particleCount
                + ", splashes: " + Host.FindAll("Splash(Clone)").Count + "\n";
            return s;
        }
    }
}
