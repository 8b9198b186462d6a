/*
 * Weights for matchmaking criteria, from Required down to Low, each tagged with an uppercase
 * Description.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum MatchmakingCriterionImportance
  {
    [Description("REQUIRED")]
    Required,
    [Description("HIGH")]
    High,
    [Description("MEDIUM")]
    Medium,
    [Description("LOW")]
    Low,
    [Description("UNKNOWN")]
    Unknown,
  }
}
