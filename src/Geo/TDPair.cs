using System;

using Torrimex.Navsuite.SetupProperties;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// The two Loran-C time differences of a position, in whole tenths of a microsecond. A default
  /// TDPair is null.
  /// </summary>
  [Serializable]
  public struct TDPair
  {
    private int _Va, _Vb;
    private bool _Set;

    public TDPair(int va, int vb)
    {
      _Va = va;
      _Vb = vb;
      _Set = true;
    }

    /// <summary>
    /// The TDs at pos, of the chain at griIndex and the two secondaries that navigationTDs names.
    /// </summary>
    public TDPair(short griIndex, GlobePoint pos, string navigationTDs)
    {
      double[] tds = Micros(LoranChain.Get(griIndex), navigationTDs, pos.LatDeg, pos.LonDeg);
      _Va = (int) Math.Round(tds[0] * 10);
      _Vb = (int) Math.Round(tds[1] * 10);
      _Set = true;
    }

    public int Va
    {
      get { return _Va; }
    }

    public int Vb
    {
      get { return _Vb; }
    }

    public bool IsNull
    {
      get { return !_Set; }
    }

    /// <summary>
    /// The point near `near` whose TDs on GlobalProperties.Instance.NavigationTDs are this pair,
    /// found by Newton steps from `near`.
    /// </summary>
    public GlobePoint ToPosition(short griIndex, GlobePoint near)
    {
      LoranChain chain = LoranChain.Get(griIndex);
      string letters = GlobalProperties.Instance.NavigationTDs;
      double lat = near.LatDeg, lon = near.LonDeg, h = 1e-5;
      for (int i = 0; i < 20; ++i)
      {
        double[] f = Micros(chain, letters, lat, lon);
        double[] fLat = Micros(chain, letters, lat + h, lon);
        double[] fLon = Micros(chain, letters, lat, lon + h);
        double fa = f[0] - _Va / 10.0, fb = f[1] - _Vb / 10.0;
        double a = (fLat[0] - f[0]) / h, b = (fLon[0] - f[0]) / h;
        double c = (fLat[1] - f[1]) / h, d = (fLon[1] - f[1]) / h;
        double det = a * d - b * c;
        double dLat = (d * fa - b * fb) / det, dLon = (a * fb - c * fa) / det;
        lat -= dLat;
        lon -= dLon;
        if (Math.Abs(dLat) + Math.Abs(dLon) < 1e-10) break;
      }
      return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
    }

    /// <summary>
    /// The two TDs in µs: emission delay plus the difference of the distances over the signal speed.
    /// </summary>
    private static double[] Micros(LoranChain chain, string letters, double lat, double lon)
    {
      double master = Meters(chain.Master, lat, lon);
      double[] res = new double[2];
      for (int i = 0; i < 2; ++i)
        res[i] = chain.EmissionDelay(letters[i])
          + (Meters(chain.Secondary(letters[i]), lat, lon) - master) / LoranChain.SignalSpeed;
      return res;
    }

    private static double Meters(GlobePoint p, double lat, double lon)
    {
      double r = Math.PI / 180;
      double sLat = Math.Sin((lat - p.LatDeg) * r / 2), sLon = Math.Sin((lon - p.LonDeg) * r / 2);
      double hav = sLat * sLat + Math.Cos(lat * r) * Math.Cos(p.LatDeg * r) * sLon * sLon;
      return 2 * LoranChain.EarthRadius * Math.Asin(Math.Sqrt(hav));
    }
  }
}
