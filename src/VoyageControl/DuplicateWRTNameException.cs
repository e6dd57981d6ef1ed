using System;

using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Navsuite.VoyageControl
{
  /// <summary>
  /// Thrown when a name is already used by another waypoint, route or track; the message is that
  /// object's Guid.
  /// </summary>
  [Serializable]
  public class DuplicateWRTNameException : ControlFlowException
  {
    public DuplicateWRTNameException(Guid existing)
      : base(existing.ToString())
    {}
  }
}
