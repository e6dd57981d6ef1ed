using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Core.Zones
{
  /// <summary>
  /// An area around a navigation object that the vessel is warned of.
  /// </summary>
  public class WarningZone
  {
    private INavObject _Owner;
    private GlobeArea _Area;
    private ZoneFlags _Flags;
    private GlobePoint _VesselPos;

    /// <summary>
    /// vesselPos is where the vessel stood when the zone was set.
    /// </summary>
    public WarningZone(INavObject owner, GlobeArea area, ZoneFlags flags, GlobePoint vesselPos)
    {
      _Owner = owner;
      _Area = area;
      _Flags = flags;
      _VesselPos = vesselPos;
    }

    public string AreaDescriptor
    {
      get { return _Area.Descriptor; }
    }
  }
}
