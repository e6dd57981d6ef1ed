using System;
using System.Collections;

namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// The program's navigation space: the own vessel, all objects and their managers. A new
  /// NavSpace becomes the current one and starts its managers, which load their stores.
  /// </summary>
  public class NavSpace : INavSpace
  {
    private static NavSpace _Current;

    private Vessel _Vessel;
    private Hashtable _Objects = new Hashtable(); // Guid -> INavObject
    private NavObjectManager _UserObjectManager;

    public NavSpace(Vessel vessel)
    {
      _Vessel = vessel;
      _Current = this;
      _UserObjectManager = new Torrimex.Navsuite.UserObjects.UserObjectManager(this);
    }

    Vessel INavSpace.Vessel
    {
      get { return _Vessel; }
    }

    public static Vessel Vessel
    {
      get { return _Current._Vessel; }
    }

    public static NavObjectManager UserObjectManager
    {
      get { return _Current._UserObjectManager; }
    }

    /// <summary>
    /// Keeps the object in the table of all objects of the current space.
    /// </summary>
    public static void Add(INavObject obj)
    {
      _Current._Objects[obj.Guid] = obj;
    }
  }
}
