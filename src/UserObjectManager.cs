/*
 * Keeps the user objects in memory, backed by a text file in the user-data directory, with a
 * case-insensitive name index alongside the base Guid table. FileStorage reads records through
 * UserObjectBuilder and feeds each one to AddObject. Save requests are debounced through a
 * three-second timer whose Elapsed handler flushes, and a flush queues a SaveUserObjectsCmd on the
 * data cache server. At construction, the first anchor-flagged object found initializes the
 * vessel's anchor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Timers;

using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.VoyageControl;
using Torrimex.Navsuite.Core.Global;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.DataCacheServer;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.PersistentCollections;
using Torrimex.Toolkit.Stats;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.DataCommon;

namespace Torrimex.Navsuite.UserObjects
{
  /// <summary>
  /// Names are unique case-insensitively: Add suffixes clashes and Rename keeps the index in step.
  /// </summary>
  public sealed class UserObjectManager : NavObjectManager, IDisposable
  {
    private Timer _SaveDelay;
    private FileStorage _Storage;
    private INavSpace _NavSpace;
    /// <summary>
    /// Keys are upper-cased names, so lookups ignore case.
    /// </summary>
    private Hashtable _ObjectNames; // Name -> Guid lookup

    public UserObjectManager(INavSpace navSpace)
      : base(typeof(UserObject), null)
    {
      _ObjectNames = new Hashtable();
      
      string path = Path.Combine(DataDirectoryHelper.CurrentSchemaCurrentPath(DataType.UserData), "UserObjects.txt");
      // 3000 ms delay; the timer raises Elapsed on a thread-pool thread.
      _SaveDelay = new Timer(3000);
      _SaveDelay.Elapsed += _SaveDelay_Elapsed;
      // AddObject is the callback that receives each item built from the file.
      _Storage = new FileStorage(path, AddObject, new UserObjectBuilder(), StorageErrorHandler);

      _NavSpace = navSpace;
      // The break means only the first anchor object found initializes the anchor; any others just
      // keep their [anchor] feature.
      foreach (UserObject uo in _Objects.Values)
        if (uo.AnchorPoint)
        {
          _NavSpace.Vessel.Anchor.Init(uo);
          uo.Features = "[anchor]";
          uo.Display = true;
          break;
        }
     }

    /// <summary>
    /// Entry point for items loaded from storage; it runs the same name deduplication as any Add.
    /// </summary>
    private void AddObject(IPersistentItem item)
    {
      Add((INavObject) item);
    }

    private void _SaveDelay_Elapsed(object sender, ElapsedEventArgs e)
    {
      Flush();
    }

    /// <summary>
    /// Objects with a null name are added without being indexed.
    /// </summary>
    public override void Add(INavObject obj)
    {
      UserObject uo = (UserObject) obj;
      string name = uo.Name;
      // name should be OK in UserObjectManager
      if (name != null)
      {
        // A clash on "Buoy" tries "Buoy/0", then "Buoy/1", always suffixing the original name,
        // until a free upper-cased key is found.
        int postfix = 0;
        while (_ObjectNames.ContainsKey(name.ToUpper()))
        {
          name = uo.Name + '/' + postfix;
          ++postfix;
        }
        obj.Name = name; 
        _ObjectNames[name.ToUpper()] = uo.ID;
      }
      // Anchor objects are tagged so their features show the anchor role.
      if (uo.AnchorPoint)
        uo.Features = "[anchor]";
      base.Add(uo);
    }

    /// <summary>
    /// Does nothing when the name is unchanged; otherwise it swaps the index entry from the old key
    /// to the new one.
    /// </summary>
    public override void Rename(INavObject obj, string newName)
    {
      if (obj.Name != newName)
      {
        if (obj.Name != null) _ObjectNames.Remove(obj.Name.ToUpper());
        _ObjectNames[newName.ToUpper()] = obj.Guid;
        obj.Name = newName;
      }
    }

    /// <summary>
    /// Drops the removed object's name from the index so the name can be reused.
    /// </summary>
    protected override void RemoveSpecial(Guid key)
    {
      UserObject obj = (UserObject) _Objects[key];
      if (obj != null && obj.Name != null)
        _ObjectNames.Remove(obj.Name.ToUpper());
    }

    /// <summary>
    /// Returns null both for unknown names and when the indexed Guid is no longer in the object
    /// table.
    /// </summary>
    public override INavObject Find(string userObjectName)
    {
      object o = _ObjectNames[userObjectName.ToUpper()];
      if (o != null)
        return (INavObject) _Objects[(Guid) o];
      return null;
    }

    /// <summary>
    /// Stopping the timer first stops a pending delayed flush from writing a second time.
    /// </summary>
    public override void Flush()
    {
      _SaveDelay.Stop();
      // When FlushEnabled is false nothing is written.
      if (FlushEnabled)
        DataCacheServerSingleton.Instance.ExecuteCommand(new SaveUserObjectsCmd(_Storage, _Objects.Values));
    }

    /// <summary>
    /// Restarting the timer pushes the flush back three seconds from the latest call.
    /// </summary>
    public override void Save()
    {
      _SaveDelay.Stop();
      _SaveDelay.Start();
    }

    private void StorageErrorHandler(string path, Exception exc)
    {
      ExceptionManager.Publish(exc);
    }

    /// <summary>
    /// Fills the manager with count random waypoints for testing, spread around pos.
    /// </summary>
    public void Generate(GlobePoint pos, int count)
    {
      Statistics.Instance.Log("gen wpts", count);
      Random rnd = new Random();
      DateTime now = Common.DateTimeProvider.NSDateTime.Instance.Now;
      string nowstr = now.ToString("yyyy-MM-dd HH:mm:ss");
      IGlobeCalc gc = GlobeCalc.Instance(Curve.Great);
      string[] icons = new string[] {
              "Anchor", "Circle", "Crayfish", "Cross1", "Cross2", "Danger", "Diamond", "DiveFlag", "Fish1", "Fish2", "Fish3",
              "Flag", "Mob", "Square"
            };
      for (int i = 0; i < count; ++i)
      {
        UserObject uo = new UserObject(Guid.NewGuid());
        uo.Name = String.Format("Waypoint #{0} {1}", i, nowstr);
        uo.Notes = "Here is some description of waypoint " + i;
        // Random bearing and a random great-circle distance below 300 NM from pos.
        uo.Position = gc.Travel(pos, Angle.Deg(rnd.NextDouble() * 360), Distance.NM(rnd.NextDouble() * 300));
        uo.ColorID = (byte)(rnd.Next(6) + 1);
        uo.TimeCreated = now;
        uo.WaterTemperature = Temperature.Celsius(rnd.NextDouble() * 5 + 5);
        uo.Depth = Depth.Meters(rnd.NextDouble() * 20 + 10);
        uo.ImageID = icons[rnd.Next(icons.Length)];
        Add(uo);
      }
      Statistics.Instance.Log("end gen wpts", null);
    }

    public Guid[] FindInside(GlobeArea area)
    {
      INavObject[] found = Find(area, false);
      return NavSpaceHelper.GetGuids(found);
    }

    /// <summary>
    /// Matches objects whose masked bits equal flags; mask Anchor with flags 0 selects every
    /// non-anchor object.
    /// </summary>
    public UserObject[] Find(UserObjectFlags mask, UserObjectFlags flags)
    {
      List<UserObject> res = new List<UserObject>();
      foreach (UserObject uo in _Objects.Values)
      {
        if ((uo.Flags & mask) == flags)
          res.Add(uo);
      }
      return res.ToArray();
    }

    #region IDisposable Members
    bool _Disposed;
    /// <summary>
    /// Runs only once: flushes pending changes, then releases the timer and the object table.
    /// </summary>
    public override void Dispose()
    {
      if (_Disposed) return;
      _Disposed = true;
      Flush();
      _SaveDelay.Dispose();
      _SaveDelay = null;
      _Objects = null;
    }
    #endregion
  }
}
