/*
 * Leaderboard filters (none or friends), each tagged with an uppercase Description string.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum LeaderboardFilterType
  {
    [Description("NONE")]
    None,
    [Description("FRIENDS")]
    Friends,
    [Description("UNKNOWN")]
    Unknown,
  }
}
