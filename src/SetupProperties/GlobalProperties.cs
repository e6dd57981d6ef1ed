namespace Torrimex.Navsuite.SetupProperties
{
  /// <summary>
  /// The navigation settings: the Loran-C chain in use and its two secondaries.
  /// </summary>
  public class GlobalProperties
  {
    private static readonly GlobalProperties _Instance = new GlobalProperties();

    private short _NavigationGRIIndex;
    private string _NavigationTDs = "WX";

    public static GlobalProperties Instance
    {
      get { return _Instance; }
    }

    public short NavigationGRIIndex
    {
      get { return _NavigationGRIIndex; }
      set { _NavigationGRIIndex = value; }
    }

    /// <summary>
    /// The letters of the two secondaries.
    /// </summary>
    public string NavigationTDs
    {
      get { return _NavigationTDs; }
      set { _NavigationTDs = value; }
    }
  }
}
