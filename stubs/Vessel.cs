// Stand-in: the own ship of the full program, whose instruments, anchor watch and routes are
// not part of this one. It holds what they would fill in and does nothing more.
using System;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.VoyageControl;

namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// The own vessel: its position and the readings of its instruments.
  /// </summary>
  public class Vessel : NavObject
  {
    private Temperature _WaterTemperature = Temperature.Unknown;
    private Depth _DepthBelowWater = Depth.Unknown;
    private AnchorWatch _Anchor = new AnchorWatch();
    private Voyage _Voyage = new Voyage();

    public Vessel()
      : base(Guid.NewGuid())
    {}

    public Temperature WaterTemperature
    {
      get { return _WaterTemperature; }
      set { _WaterTemperature = value; }
    }

    public Depth DepthBelowWater
    {
      get { return _DepthBelowWater; }
      set { _DepthBelowWater = value; }
    }

    public AnchorWatch Anchor
    {
      get { return _Anchor; }
    }

    public Voyage Voyage
    {
      get { return _Voyage; }
    }
  }

  /// <summary>
  /// The anchor watch: keeps the anchor waypoint.
  /// </summary>
  public class AnchorWatch
  {
    private IWayPoint _Waypoint;

    public void Init(IWayPoint waypoint)
    {
      _Waypoint = waypoint;
    }

    public IWayPoint Waypoint
    {
      get { return _Waypoint; }
    }
  }

  /// <summary>
  /// The routes of the vessel; there are none here.
  /// </summary>
  public class Voyage
  {
    /// <summary>
    /// Refreshes the waypoint names that routes show; with no routes, there is nothing to do.
    /// </summary>
    public void UpdateWaypointNameChannels()
    {
    }
  }
}
