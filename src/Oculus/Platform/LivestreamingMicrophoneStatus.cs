/*
 * Microphone state during livestreaming, on or off, each with an uppercase Description string
 * attached.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum LivestreamingMicrophoneStatus
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("MICROPHONE_ON")]
    MicrophoneOn,
    [Description("MICROPHONE_OFF")]
    MicrophoneOff,
  }
}
