namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// A shape on the earth.
  /// </summary>
  public interface IGeometry
  {
  }
}
