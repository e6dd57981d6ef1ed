using System;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// A point on the earth by latitude and longitude.
  /// </summary>
  [Serializable]
  public struct GlobePoint
  {
    private double _LatDeg, _LonDeg;

    public GlobePoint(Angle lat, Angle lon)
    {
      _LatDeg = lat.Degrees;
      _LonDeg = lon.Degrees;
    }

    public double LatDeg
    {
      get { return _LatDeg; }
    }

    public double LonDeg
    {
      get { return _LonDeg; }
    }
  }
}
