namespace Torrimex.Navsuite.Geo
{
  public interface IGlobeCalc
  {
    /// <summary>
    /// The point reached from a point on a bearing after a distance.
    /// </summary>
    GlobePoint Travel(GlobePoint from, Angle bearing, Distance d);
  }
}
