/*
 * Parses a text box of two corner points into min and max bounds and tests points against them,
 * keeping the original text as its descriptor.
 */
using System;
using System.Globalization;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// A latitude/longitude box, written "lat1,lon1,lat2,lon2" in decimal degrees.
  /// </summary>
  public class GlobeArea : IGeometry
  {
    private string _Descriptor;
    private double _MinLat, _MaxLat, _MinLon, _MaxLon;

    public GlobeArea(string descriptor)
    {
      _Descriptor = descriptor;
      string[] parts = descriptor.Split(',');
      double[] v = new double[4];
      for (int i = 0; i < 4; ++i)
        v[i] = Double.Parse(parts[i], CultureInfo.InvariantCulture);
      // Corners may come in either order: "10,5,8,7" gives latitude 8 to 10 and longitude 5 to 7.
      _MinLat = Math.Min(v[0], v[2]);
      _MaxLat = Math.Max(v[0], v[2]);
      _MinLon = Math.Min(v[1], v[3]);
      _MaxLon = Math.Max(v[1], v[3]);
    }

    public string Descriptor
    {
      get { return _Descriptor; }
    }

    public bool Contains(GlobePoint p)
    {
      // Edges count as inside.
      return p.LatDeg >= _MinLat && p.LatDeg <= _MaxLat && p.LonDeg >= _MinLon && p.LonDeg <= _MaxLon;
    }
  }
}
