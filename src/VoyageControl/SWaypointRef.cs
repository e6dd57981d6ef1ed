using System;

namespace Torrimex.Navsuite.VoyageControl
{
  /// <summary>
  /// Reference of a route leg to a waypoint.
  /// </summary>
  [Serializable]
  public class SWaypointRef
  {
  }
}
