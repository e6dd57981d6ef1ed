namespace Torrimex.Navsuite.Geo
{
  /// <summary>
  /// The text of one or more areas joined by ';', each a GlobeArea box "lat1,lon1,lat2,lon2".
  /// </summary>
  public class GeometryDescriptor
  {
    private string _Text;

    public GeometryDescriptor(string text)
    {
      _Text = text;
    }

    /// <summary>
    /// One GlobeArea a box.
    /// </summary>
    public IGeometry[] CreateMulti()
    {
      string[] boxes = _Text.Split(';');
      IGeometry[] res = new IGeometry[boxes.Length];
      for (int i = 0; i < boxes.Length; ++i)
        res[i] = new GlobeArea(boxes[i]);
      return res;
    }
  }
}
