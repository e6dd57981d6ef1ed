/*
 * Finds the point reached along a great circle from a start, bearing and distance, on a sphere of
 * 6371 km, through one shared instance.
 */
using System;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// Great-circle calculation on a spherical earth.
  /// </summary>
  public class GlobeCalc : IGlobeCalc
  {
    private const double EarthRadius = 6371000; // m
    private static readonly GlobeCalc _Great = new GlobeCalc();

    private GlobeCalc()
    {}

    /// <summary>
    /// Ignores curve and returns the one shared instance.
    /// </summary>
    public static IGlobeCalc Instance(Curve curve)
    {
      return _Great;
    }

    public GlobePoint Travel(GlobePoint from, Angle bearing, Distance d)
    {
      double lat1 = from.LatDeg * Math.PI / 180, lon1 = from.LonDeg * Math.PI / 180;
      // Angular distance in radians: metres over earth radius.
      double brg = bearing.Degrees * Math.PI / 180, dist = d.InMeters / EarthRadius;
      double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(dist) + Math.Cos(lat1) * Math.Sin(dist) * Math.Cos(brg));
      double lon2 = lon1 + Math.Atan2(Math.Sin(brg) * Math.Sin(dist) * Math.Cos(lat1),
        Math.Cos(dist) - Math.Sin(lat1) * Math.Sin(lat2));
      double lonDeg = lon2 * 180 / Math.PI;
      // back into -180 .. 180
      lonDeg = (lonDeg + 540) % 360 - 180;
      // Longitude was wrapped above: 190 becomes (190+540)%360-180 = -170.
      return new GlobePoint(Angle.Deg(lat2 * 180 / Math.PI), Angle.Deg(lonDeg));
    }
  }
}
