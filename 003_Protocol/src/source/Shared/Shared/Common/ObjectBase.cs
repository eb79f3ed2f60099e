/*
 * Gives derived types a ToString that returns ObjectExtensions.ToJson of the instance, called with
 * true.
 */
using QuameFen.Shared.Common.Extensions;
using System;

namespace QuameFen.Shared.Common
{
  public class ObjectBase
  {
    public static string NL = Environment.NewLine;

    public override string ToString()
    {
      return ObjectExtensions.ToJson(this, true);
    }
  }
}
