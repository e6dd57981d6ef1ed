using System;

namespace Torrimex.Navsuite.Core.Zones
{
  /// <summary>
  /// Whose a warning zone is and how it is placed.
  /// </summary>
  [Flags]
  public enum ZoneFlags
  {
    LocalOwner = 1,
    LocalOwnerUO = 2,
    RelZone = 4
  }
}
