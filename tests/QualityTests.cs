/*
 * Checks that PerformanceLevel picks settings from the device model. StartOn sets the model,
 * builds the objects that PerformanceLevel needs, and runs a frame so its Start applies the
 * settings. "samsung SM-G930F" gets recommended MSAA, a render scale of 1, CPU 2 and GPU 3. The
 * other models get 8x MSAA and a render scale of 1.40625.
 */
using UnityEngine;
using UnityEngine.VR;
using Xunit;

public class QualityTests
{
    static void StartOn(string deviceModel)
    {
        SystemInfo.deviceModel = deviceModel;
        // Zeroing the render scale first means a value left by an earlier StartOn call can't pass
        // the assertion by itself.
        VRSettings.renderScale = 0;
        Run.Load("Quality");
        new GameObject("OVRCameraRig").AddComponent<OVRManager>();
        new GameObject("Quality").AddComponent<PerformanceLevel>();
        Engine.Frame(Run.Frame);
    }

    [Fact]
    public void SlowlistedPhoneGetsLowSettingsAndOthersHigh()
    {
        StartOn("samsung SM-G930F");
        Assert.True(OVRManager.instance.useRecommendedMSAALevel);
        Assert.Equal(1f, VRSettings.renderScale);
        Assert.Equal(2, OVRPlugin.cpuLevel);
        Assert.Equal(3, OVRPlugin.gpuLevel);

        StartOn("samsung SM-G950F");
        Assert.False(OVRManager.instance.useRecommendedMSAALevel);
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal(1.40625f, VRSettings.renderScale);
    }

    [Fact]
    public void ListedCodeWithoutTheSamsungPrefixIsFast()
    {
        // The match needs the whole model string, so the bare code falls through to the fast
        // settings.
        StartOn("SM-G930F");
        Assert.Equal(1.40625f, VRSettings.renderScale);
    }
}
