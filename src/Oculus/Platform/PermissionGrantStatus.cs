/*
 * Results of a permission request (granted, denied or blocked), each with an uppercase
 * Description.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum PermissionGrantStatus
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("GRANTED")]
    Granted,
    [Description("DENIED")]
    Denied,
    [Description("BLOCKED")]
    Blocked,
  }
}
