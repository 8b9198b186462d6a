/*
 * Matchmaking stat approaches, Trailing or Swingy, each tagged with an uppercase Description.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum MatchmakingStatApproach
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("TRAILING")]
    Trailing,
    [Description("SWINGY")]
    Swingy,
  }
}
