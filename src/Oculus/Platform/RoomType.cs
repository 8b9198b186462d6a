/*
 * Kinds of room, such as matchmaking, moderated, private or solo, each carrying an uppercase
 * Description.
 */
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum RoomType
  {
    [Description("UNKNOWN")]
    Unknown,
    [Description("MATCHMAKING")]
    Matchmaking,
    [Description("MODERATED")]
    Moderated,
    [Description("PRIVATE")]
    Private,
    [Description("SOLO")]
    Solo,
  }
}
