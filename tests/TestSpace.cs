using System;
using System.Collections.Generic;
using System.IO;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.DataCacheServer;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UserObjects;
using Xunit;

// The navigation space is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserObjects.Tests
{
  /// <summary>
  /// Starts the program as a host does, on a data folder of the test's own, and keeps the
  /// events it publishes.
  /// </summary>
  public class TestSpace : IDisposable
  {
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "uo-test-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Events = new List<string>();
    public Vessel Vessel;

    public TestSpace()
    {
      AppSettingsHelper.DataDirectory = Folder;
      AppSettingsHelper.LibraryChecksum = true;
      EventMediatorFacade.Published += OnPublished;
    }

    public string StorePath
    {
      get { return Path.Combine(Folder, "UserData", "UserObjects.txt"); }
    }

    public static GlobePoint Point(double lat, double lon)
    {
      return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
    }

    /// <summary>
    /// A new vessel at 41.5 N 70.5 W with readings, and a new navigation space, which loads the store.
    /// </summary>
    public void Start()
    {
      Vessel = new Vessel();
      Vessel.Position = Point(41.5, -70.5);
      Vessel.WaterTemperature = Temperature.Celsius(12.5);
      Vessel.DepthBelowWater = Depth.Meters(18.25);
      new NavSpace(Vessel);
    }

    public UserObjectManager Manager
    {
      get { return (UserObjectManager) NavSpace.UserObjectManager; }
    }

    public object Run(Torrimex.Navsuite.CommandQueue.ICommand cmd)
    {
      return DataCacheServerSingleton.Instance.ExecuteCommand(cmd);
    }

    /// <summary>
    /// Creates or imports a waypoint with an image, as a stored line needs one, and returns its Guid.
    /// </summary>
    public Guid Add(UserObjectAction action, string name, GlobePoint pos, UserObjectFlags flags, bool envData)
    {
      Guid id = Guid.NewGuid();
      UserObjectCmd cmd = new UserObjectCmd(action, id, pos, flags, envData, name);
      cmd.Next(UserObjectAction.ImageID, "Fish1");
      Run(cmd);
      return id;
    }

    /// <summary>
    /// The line with its checksum: two hex digits of the XOR of all that comes before.
    /// </summary>
    public static string Signed(string line)
    {
      return line + UserObjectBuilder.CheckSum(line, 0, line.Length).ToString("X2");
    }

    public SUserObject Load(Guid id)
    {
      SUserObject[] res = (SUserObject[]) Run(new LoadUserObjectCmd(id));
      return res.Length == 0 ? null : res[0];
    }

    private void OnPublished(object sender, EventArgs e)
    {
      UserObjectEventArgs ue = e as UserObjectEventArgs;
      if (ue != null)
        Events.Add(ue.EventType + " " + ue.ObjectGuid);
    }

    public void Dispose()
    {
      EventMediatorFacade.Published -= OnPublished;
      if (Manager != null) Manager.Dispose();
      Directory.Delete(Folder, true);
    }
  }
}
