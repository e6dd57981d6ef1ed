using System;

namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// An angle in degrees; latitudes and longitudes are positive to the north and east.
  /// </summary>
  [Serializable]
  public struct Angle
  {
    private double _Degrees;

    /// <summary>
    /// Degrees and minutes with their sign: positive for N or E.
    /// </summary>
    public Angle(int degrees, double minutes, bool positive)
    {
      _Degrees = (degrees + minutes / 60) * (positive ? 1 : -1);
    }

    public static Angle Deg(double degrees)
    {
      Angle a = new Angle();
      a._Degrees = degrees;
      return a;
    }

    public double Degrees
    {
      get { return _Degrees; }
    }
  }
}
