/*
 * Permissions an app can request, each tagged with an uppercase Description such as MICROPHONE.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum PermissionType
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("MICROPHONE")]
    Microphone,
    [Description("WRITE_EXTERNAL_STORAGE")]
    WriteExternalStorage,
  }
}
