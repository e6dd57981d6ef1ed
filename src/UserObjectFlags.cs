using System;

namespace Torrimex.Navsuite.UserObjects
{
  /// <summary>
  /// Stored as hex in the "2UO" line.
  /// </summary>
  [Flags]
  public enum UserObjectFlags : uint
  {
    Anchor = 1,
    AutoDelete = 2,
    Displayed = 4
  }
}
