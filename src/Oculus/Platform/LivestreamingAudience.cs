/*
 * Who may watch a livestream, each choice tagged with an uppercase Description such as ONLY_ME.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum LivestreamingAudience
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("PUBLIC")]
    Public,
    [Description("FRIENDS")]
    Friends,
    [Description("ONLY_ME")]
    OnlyMe,
  }
}
