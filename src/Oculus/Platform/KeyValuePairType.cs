/*
 * Value kinds for key-value pairs, each with an uppercase Description naming the stored type.
 */
using System;
using System.ComponentModel;

namespace Oculus.Platform
{
  public enum KeyValuePairType
  {
    [Description("STRING")]
    String,
    [Description("INTEGER")]
    Int,
    [Description("DOUBLE")]
    Double,
    [Description("UNKNOWN")]
    Unknown,
  }
}
