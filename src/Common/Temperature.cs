/*
 * Wraps a Celsius reading in a value type where NaN stands for an unknown one, which IsUnknown
 * detects.
 */
using System;

namespace Torrimex.Navsuite.Common
{
  /// <summary>
  /// A temperature, or Unknown.
  /// </summary>
  [Serializable]
  public struct Temperature
  {
    public static readonly Temperature Unknown = new Temperature(Double.NaN);

    private double _Celsius;

    private Temperature(double celsius)
    {
      _Celsius = celsius;
    }

    public static Temperature Celsius(double celsius)
    {
      return new Temperature(celsius);
    }

    /// <summary>
    /// NaN when unknown.
    /// </summary>
    public double InCelsius
    {
      get { return _Celsius; }
    }

    public bool IsUnknown()
    {
      // NaN never equals itself, so comparing with Unknown would fail; IsNaN is needed.
      return Double.IsNaN(_Celsius);
    }
  }
}
