namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// The kind of line that GlobeCalc travels along.
  /// </summary>
  public enum Curve
  {
    Great
  }
}
