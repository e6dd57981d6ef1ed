// Stand-in: the Loran-C chain table of the full program. It holds one chain (index 0, GRI 9960)
// with its master and the secondaries W, X, Y and Z.
using System;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// A Loran-C chain: the master, and for each secondary letter its station and emission delay.
  /// </summary>
  public class LoranChain
  {
    public const double SignalSpeed = 299.691162; // m/µs
    public const double EarthRadius = 6371000; // m

    private static readonly LoranChain[] _Chains = new LoranChain[] {
      new LoranChain(Dms(42, 42, 50.716, true, 76, 49, 33.308, false), "WXYZ",
        new GlobePoint[] {
          Dms(46, 48, 27.305, true, 67, 55, 37.159, false),
          Dms(41, 15, 12.046, true, 69, 58, 38.536, false),
          Dms(34, 3, 46.208, true, 77, 54, 46.100, false),
          Dms(39, 51, 7.658, true, 87, 29, 12.086, false) },
        new double[] { 13797.20, 26969.93, 42221.65, 57162.06 })
    };

    private GlobePoint _Master;
    private string _Letters;
    private GlobePoint[] _Secondaries;
    private double[] _EmissionDelays;

    private LoranChain(GlobePoint master, string letters, GlobePoint[] secondaries, double[] delays)
    {
      _Master = master;
      _Letters = letters;
      _Secondaries = secondaries;
      _EmissionDelays = delays;
    }

    private static GlobePoint Dms(int latD, int latM, double latS, bool n, int lonD, int lonM, double lonS, bool e)
    {
      return new GlobePoint(new Angle(latD, latM + latS / 60, n), new Angle(lonD, lonM + lonS / 60, e));
    }

    public static LoranChain Get(short griIndex)
    {
      return _Chains[griIndex];
    }

    public GlobePoint Master
    {
      get { return _Master; }
    }

    public GlobePoint Secondary(char letter)
    {
      return _Secondaries[_Letters.IndexOf(letter)];
    }

    /// <summary>
    /// In µs.
    /// </summary>
    public double EmissionDelay(char letter)
    {
      return _EmissionDelays[_Letters.IndexOf(letter)];
    }
  }
}
