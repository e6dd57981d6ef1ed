using System;

namespace Torrimex.Navsuite.Common
{
  /// <summary>
  /// A water depth, or Unknown.
  /// </summary>
  [Serializable]
  public struct Depth
  {
    public static readonly Depth Unknown = new Depth(Double.NaN);

    private double _Meters;

    private Depth(double meters)
    {
      _Meters = meters;
    }

    public static Depth Meters(double meters)
    {
      return new Depth(meters);
    }

    /// <summary>
    /// NaN when unknown.
    /// </summary>
    public double InMeters
    {
      get { return _Meters; }
    }
  }
}
