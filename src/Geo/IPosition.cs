namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// Something that stands at a point.
  /// </summary>
  public interface IPosition
  {
    GlobePoint Position { get; }
  }
}
