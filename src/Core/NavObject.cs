using System;
using System.Collections;

using Torrimex.Navsuite.Common.DateTimeProvider;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// Base of the objects of the navigation space: identity, name, position and times.
  /// </summary>
  public class NavObject : INavObject
  {
    protected Guid _Guid;
    /// <summary>
    /// UTC.
    /// </summary>
    protected DateTime _Created;
    private DateTime _Modified;
    private string _Name, _Features;
    private GlobePoint _Position;
    private bool _Display;
    private IList _WarningZones;

    public NavObject(Guid guid)
    {
      _Guid = guid;
    }

    public Guid Guid
    {
      get { return _Guid; }
    }

    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    public GlobePoint Position
    {
      get { return _Position; }
      set { _Position = value; }
    }

    /// <summary>
    /// Kept in UTC.
    /// </summary>
    public DateTime TimeCreated
    {
      get { return _Created; }
      set { _Created = value.ToUniversalTime(); }
    }

    /// <summary>
    /// Sets the time created to a time already in UTC, as given.
    /// </summary>
    public void InitUTC(DateTime utc)
    {
      _Created = utc;
    }

    public virtual bool Display
    {
      get { return _Display; }
      set { _Display = value; }
    }

    /// <summary>
    /// Marks shown beside the name, such as "[anchor]".
    /// </summary>
    public string Features
    {
      get { return _Features; }
      set { _Features = value; }
    }

    /// <summary>
    /// Null when there are none.
    /// </summary>
    public IList WarningZones
    {
      get { return _WarningZones; }
      set { _WarningZones = value; }
    }

    public int WarningZoneCount
    {
      get { return _WarningZones == null ? 0 : _WarningZones.Count; }
    }

    /// <summary>
    /// Stamps the time of the last change.
    /// </summary>
    public void Modify()
    {
      _Modified = NSDateTime.Instance.UtcNow;
    }
  }
}
