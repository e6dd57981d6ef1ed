using System;

namespace Torrimex.Navsuite.VoyageControl
{
  /// <summary>
  /// A point that routes and the anchor watch can use.
  /// </summary>
  public interface IWayPoint
  {
    Guid ID { get; set; }
    string Notes { get; set; }
    string GeometryDescriptor { get; set; }
    string ImageID { get; set; }
    byte ColorID { get; set; }
    bool AnchorPoint { get; }
    bool AutoDelete { get; set; }
    bool Display { get; set; }
  }
}
