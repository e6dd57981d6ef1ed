using System;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// A distance over the earth.
  /// </summary>
  [Serializable]
  public struct Distance
  {
    private double _Meters;

    /// <summary>
    /// Nautical miles of 1852 m.
    /// </summary>
    public static Distance NM(double nm)
    {
      Distance d = new Distance();
      d._Meters = nm * 1852;
      return d;
    }

    public double InMeters
    {
      get { return _Meters; }
    }
  }
}
