/*
 * Picks eye resolution and anti-aliasing for a PerformanceLevel.Quality from the device model.
 * Quality reads SystemInfo.deviceModel and passes it to Slow. Slow accepts a model only when it
 * begins with the lowercase prefix "samsung " and the rest equals a listed entry exactly. A match
 * returns the Inspector-set low values; any other model gets the high values.
 */
using System;

// Component to switch quality settings when device is slow

using UnityEngine;

namespace Yarn
{
    public class QualitySwitcher : MonoBehaviour
    {
        [Header("Low for Older Devices")]
        public PerformanceLevel.Resolution lowEyeResolution;
        public PerformanceLevel.AntiAliasing lowAntialiasing;
        /// <summary>
        /// Model codes compared after the prefix is cut off; case and spacing must match exactly,
        /// and repeated entries do not change the result.
        /// </summary>
        string[] slowlist = new string[] {
"SM-N916K",
"SM-N916L",
"SM-N916S",
"SM-N910H",
"SM-N910C",
"SM-N910K",
"SM-N910L",
"SM-N910S",
"SM-N910U",
"SM-N910F",
"SM-N910G",
"SM-N910X",
"SAMSUNG-SM-N910A",
"SM-N910F",
"SM-N910W8",
"SM-N9100",
"SM-N9106W",
"SM-N9108V",
"SM-N9109W",
"SM-N9100",
"SM-N910P",
"SM-N910T",
"SM-N910T2",
"SM-N910T3",
"SM-N910R4",
"SM-N910V",
"SM-N9208",
"SM-N920C",
"SM-N920F",
"SM-N920G",
"SM-N920I",
"SM-N920X",
"SM-N920R7",
"SAMSUNG-SM-N920A",
"SM-N920W8",
"SM-N9200",
"SM-N9208",
"SM-N9200",
"SM-N920K",
"SM-N920L",
"SM-N920R6",
"SM-N920S",
"SM-N920P",
"SM-N920T",
"SM-N920R4",
"SM-N920V",
"SC-05G",
"SM-G920F",
"SM-G920I",
"SM-G920X",
"SM-G920R7",
"SAMSUNG-SM-G920AZ",
"SAMSUNG-SM-G920A",
"SM-G920W8",
"SM-G9200",
"SM-G9208",
"SM-G9209",
"SM-G920K",
"SM-G920L",
"SM-G920R6",
"SM-G920T1",
"SM-G920S",
"SM-G920P",
"SM-S906L",
"SM-S907VL",
"SM-G920T",
"SM-G920R4",
"SM-G920V",
"SAMSUNG-SM-G890A",
"404SC",
"SC-04G",
"SCV31",
"SM-G925I",
"SM-G925X",
"SM-G925R7",
"SAMSUNG-SM-G925A",
"SM-G925W8",
"SM-G9250",
"SM-G925K",
"SM-G925R6",
"SM-G925S",
"SM-G925P",
"SM-G925T",
"SM-G925R4",
"SM-G925V",
"SM-G9287C",
"SM-G928C",
"SM-G928G",
"SM-G928I",
"SM-G928X",
"SAMSUNG-SM-G928A",
"SM-G928W8",
"SM-G9280",
"SM-G928K",
"SM-G928N0",
"SM-G928L",
"SM-G928S",
"SM-G928P",
"SM-G928T",
"SM-G928R4",
"SM-G928V",
"SM-G925F",
"SM-G925L",
"SM-G9287",
"SM-G928F",
"SM-G928G",
"SM-G930F",
"SM-G930X",
"SM-G930W8",
"SM-G930K",
"SM-G930L",
"SM-G930S",
"SM-G930R7",
"SAMSUNG-SM-G930AZ",
"SAMSUNG-SM-G930A",
"SM-G930VC",
"SM-G9300",
"SM-G9308",
"SM-G930R6",
"SM-G930T1",
"SM-G930P",
"SM-G930VL",
"SM-G930T",
"SM-G930U",
"SM-G930R4",
"SM-G930V",
"SAMSUNG-SM-G891A",
"SC-02H",
"SCV33",
"SM-G935X",
"SM-G935W8",
"SM-G935K",
"SM-G935S",
"SAMSUNG-SM-G935A",
"SM-G935VC",
"SM-G935P",
"SM-G935T",
"SM-G935R4",
"SM-G935V",
"SM-G935F",
"SM-G935L",
"SM-G9350",
"SM-G935U",
};
        [Header("High for S8 and Later")]
        public PerformanceLevel.Resolution highEyeResolution = PerformanceLevel.Resolution._1440;
        public PerformanceLevel.AntiAliasing highAntialiasing = PerformanceLevel.AntiAliasing._8;

        private bool Slow(string model)
        {
            // The prefix test is case-sensitive, so a model reported in another case or without
            // the prefix counts as fast.
            if (!model.StartsWith("samsung ")) {
                return false;
            }
            // For example, "samsung SM-G930F" leaves "SM-G930F", which is in the list, so that
            // device is slow.
            var short_model = model.Substring("samsung ".Length);
            foreach(var slow in slowlist) {
                if (slow == short_model) {
                    return true;
                }
            }
            return false;
        }
        
        public PerformanceLevel.Quality Quality()
        {
            // The low fields have no initializers, so they hold whatever the Inspector sets, or
            // each enum's zero value.
            if (Slow(SystemInfo.deviceModel)) {
                Debug.Log("Using quality settings for slow devices");
                return new PerformanceLevel.Quality {
                    eyeResolution = lowEyeResolution,
                    antiAliasing = lowAntialiasing,
                };
            }
            
            Debug.Log("Using quality settings for fast devices");
            return new PerformanceLevel.Quality {
                eyeResolution = highEyeResolution,
                antiAliasing = highAntialiasing,
            };
        }
    }
}
