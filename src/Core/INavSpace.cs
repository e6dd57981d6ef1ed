namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// The navigation space as its managers see it.
  /// </summary>
  public interface INavSpace
  {
    Vessel Vessel { get; }
  }
}
