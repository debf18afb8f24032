// The `preview` scene: the 001_part effects (water, rain/snow, splash particles, hit log), built as the scene would be.
using System.Globalization;
using UnityEngine;

namespace XiaochuPlayer
{
    public static class PreviewScene
    {
        public const string SplashPrefab = "Preview/Splash";

        public static void Register()
        {
            Host.RegisterScene("preview", Build);
            Host.RegisterPrefab(SplashPrefab, BuildSplash);
            Commands.ShowExtras.Add(Show);
        }

        static GameObject BuildSplash()
        {
            GameObject splash = new GameObject("Splash");
            splash.AddComponent<ParticleSystem>();
            return splash;
        }

        static void Build()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);

            GameObject water = new GameObject("Water");
            water.transform.position = new Vector3(0, -4, 0);
            MeshRenderer r = water.AddComponent<MeshRenderer>();
            r.material = new Material();
            r.material.name = "Water";
            r.material.color = new Color(0.2f, 0.5f, 0.8f, 1f);
            water.AddComponent<WaterMovement>();

            GameObject rain = new GameObject("Rain");
            rain.AddComponent<ParticleSystem>();
            GameObject snow = new GameObject("Snow");
            snow.AddComponent<ParticleSystem>();
            snow.SetActive(false);

            GameObject preview = new GameObject("Preview");
            PreviewScript ps = preview.AddComponent<PreviewScript>();
            ps.rainPrefab = rain;
            ps.snowPrefab = snow;

            // Drops fall onto the water; a drop whose energy passes maxEnergy has hit it and splashes.
            GameObject drops = new GameObject("Drops");
            drops.transform.position = new Vector3(0, 4, 0);
            ParticleEmitter emitter = drops.AddComponent<ParticleEmitter>();
            emitter.minEmission = 4;
            emitter.maxEmission = 6;
            emitter.maxEnergy = 1f;
            emitter.worldVelocity = new Vector3(0, -8, 0);
            SplashScript_Legacy splash = drops.AddComponent<SplashScript_Legacy>();
            splash.splash = ((GameObject)Resources.Load(SplashPrefab)).transform;

            // One particle that is watched for its hit.
            GameObject probe = new GameObject("HitProbe");
            probe.transform.position = new Vector3(2, 4, 0);
            ParticleEmitter probeEmitter = probe.AddComponent<ParticleEmitter>();
            probeEmitter.emit = false;
            probeEmitter.maxEnergy = 1.5f;
            probeEmitter.worldVelocity = new Vector3(0, -5, 0);
            probeEmitter.Emit(1);
            probe.AddComponent<ParticleHit>();
        }

        static string Show()
        {
            if (Application.loadedLevelName != "preview") return null;
            GameObject water = Host.Find("Water");
            string s = "";
            if (water != null)
            {
                Material m = water.GetComponent<Renderer>().material;
                s += string.Format(CultureInfo.InvariantCulture, "water: offset ({0:F3}, {1:F3}) alpha {2:F2} tiling ({3:F1}, {4:F1})\n",
                    m.mainTextureOffset.x, m.mainTextureOffset.y, m.color.a, m.mainTextureScale.x, m.mainTextureScale.y);
            }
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
