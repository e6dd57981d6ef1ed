using System;
using System.Collections;

using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.VoyageControl;

namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// Keeps the navigation objects of one kind by Guid and finds them.
  /// </summary>
  public abstract class NavObjectManager : IEnumerable, IDisposable
  {
    protected Hashtable _Objects; // Guid -> INavObject
    private bool _FlushEnabled = true;

    /// <summary>
    /// objects is the table to start from; null starts from a new one.
    /// </summary>
    protected NavObjectManager(Type objectType, Hashtable objects)
    {
      _Objects = objects != null ? objects : new Hashtable();
    }

    public int Count
    {
      get { return _Objects.Count; }
    }

    public IEnumerator GetEnumerator()
    {
      return _Objects.Values.GetEnumerator();
    }

    public INavObject Find(Guid key)
    {
      return (INavObject) _Objects[key];
    }

    /// <summary>
    /// The known ones of the keys.
    /// </summary>
    public INavObject[] Find(Guid[] keys)
    {
      ArrayList res = new ArrayList();
      foreach (Guid key in keys)
        if (_Objects.ContainsKey(key))
          res.Add(_Objects[key]);
      return (INavObject[]) res.ToArray(typeof(INavObject));
    }

    /// <summary>
    /// The objects whose position is in area; with displayedOnly, only the displayed ones.
    /// </summary>
    public INavObject[] Find(GlobeArea area, bool displayedOnly)
    {
      ArrayList res = new ArrayList();
      foreach (NavObject obj in _Objects.Values)
        if (area.Contains(obj.Position) && (obj.Display || !displayedOnly))
          res.Add(obj);
      return (INavObject[]) res.ToArray(typeof(INavObject));
    }

    /// <summary>
    /// The first object whose latitude and longitude each differ from pos by less than
    /// 10^-digits degrees, else null.
    /// </summary>
    public INavObject Find(GlobePoint pos, int digits)
    {
      double tolerance = Math.Pow(10, -digits);
      foreach (NavObject obj in _Objects.Values)
        if (Math.Abs(obj.Position.LatDeg - pos.LatDeg) < tolerance
          && Math.Abs(obj.Position.LonDeg - pos.LonDeg) < tolerance)
          return obj;
      return null;
    }

    public virtual void Add(INavObject obj)
    {
      _Objects[obj.Guid] = obj;
    }

    /// <summary>
    /// Removes the object and returns the route legs that used it. This program holds no
    /// routes, so there are none.
    /// </summary>
    public SWaypointRef[] Remove(Guid key)
    {
      RemoveSpecial(key);
      _Objects.Remove(key);
      return new SWaypointRef[0];
    }

    /// <summary>
    /// Lets the manager drop its own lookups of the object before it is removed.
    /// </summary>
    protected abstract void RemoveSpecial(Guid key);
    public abstract INavObject Find(string name);
    public abstract void Rename(INavObject obj, string newName);
    /// <summary>
    /// Writes the objects now.
    /// </summary>
    public abstract void Flush();
    /// <summary>
    /// Asks for the objects to be written.
    /// </summary>
    public abstract void Save();
    public abstract void Dispose();

    /// <summary>
    /// When off, Flush writes nothing.
    /// </summary>
    public bool FlushEnabled
    {
      get { return _FlushEnabled; }
      set { _FlushEnabled = value; }
    }
  }
}
