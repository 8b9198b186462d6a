/*
 * Account types the SDK can report, each tagged with an uppercase Description string.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum SdkAccountType
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("OCULUS")]
    Oculus,
    [Description("FACEBOOK_GAMEROOM")]
    FacebookGameroom,
  }
}
