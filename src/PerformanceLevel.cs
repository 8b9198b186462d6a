/*
 * When the object starts, applies the CPU and GPU levels and the quality chosen by the attached
 * QualitySwitcher: the anti-aliasing choice either defers to the OVR recommended MSAA level or
 * forces 2, 4 or 8 samples, and the eye resolution becomes a render scale.
 */
using UnityEngine;
using UnityEngine.VR;
using Yarn;

[RequireComponent(typeof(QualitySwitcher))]
public class PerformanceLevel : MonoBehaviour {
    public enum Resolution {
        _1024, // 1024x1024
        _1280, // 1280x1280
        _1440, // 1440x1440
    };
    public enum AntiAliasing {
        UseRecommendedMSAA,
        _2, _4, _8,
    };
    public int cpu = 2;
    public int gpu = 3;

    public class Quality
    {
        public Resolution eyeResolution;
        public AntiAliasing antiAliasing;
    }
    void SetResolution(float scale)
    {
        VRSettings.renderScale = scale;
    }
    void Start ()
    {
        OVRPlugin.cpuLevel = this.cpu;
        OVRPlugin.gpuLevel = this.gpu;

        QualitySwitcher switcher = GetComponent<QualitySwitcher> ();

        PerformanceLevel.Quality q = switcher.Quality();

        switch (q.antiAliasing) {
        case AntiAliasing.UseRecommendedMSAA:
            OVRManager.instance.useRecommendedMSAALevel = true;
            break;
        case AntiAliasing._2:
            OVRManager.instance.useRecommendedMSAALevel = false;
            QualitySettings.antiAliasing = 2;
            break;
        case AntiAliasing._4:
            OVRManager.instance.useRecommendedMSAALevel = false;
            QualitySettings.antiAliasing = 4;
            break;
        case AntiAliasing._8:
            OVRManager.instance.useRecommendedMSAALevel = false;
            QualitySettings.antiAliasing = 8;
            break;
        }
        switch (q.eyeResolution) {
        // Scales are relative to 1024: 1280/1024 is 1.25 and 1440/1024 is 1.40625.
        case Resolution._1024: SetResolution(1); break;
        case Resolution._1280: SetResolution(1.25f); break;
        case Resolution._1440: SetResolution(1.40625f); break;
        }
    }
}
