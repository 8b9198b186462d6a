/*
 * Ways an app can be launched, each tagged with an uppercase Description such as DEEPLINK or
 * INVITE.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum LaunchType
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("NORMAL")]
    Normal,
    [Description("INVITE")]
    Invite,
    [Description("COORDINATED")]
    Coordinated,
    [Description("DEEPLINK")]
    Deeplink,
  }
}
