using System;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.DataCacheServer;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UserObjects;

namespace Example
{
  /// <summary>
  /// Starts the user objects as a host would: data folder, vessel, navigation space, then
  /// commands through the data cache server.
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 1)
      {
        Console.Error.WriteLine("usage: dotnet run --project example -- <data folder>");
        return 2;
      }
      AppSettingsHelper.DataDirectory = args[0];
      Vessel vessel = new Vessel();
      vessel.Position = new GlobePoint(new Angle(41, 30.0, true), new Angle(70, 40.0, false));
      vessel.WaterTemperature = Temperature.Celsius(14.5);
      vessel.DepthBelowWater = Depth.Meters(22.0);
      new NavSpace(vessel);
      DataCacheServerSingleton server = DataCacheServerSingleton.Instance;

      server.ExecuteCommand(new GenerateUserObjectsCmd(vessel.Position, 3));
      // Create at the vessel with its readings; a stored line needs an image, so one is set too.
      UserObjectCmd create = new UserObjectCmd(UserObjectAction.Create, Guid.NewGuid(),
        vessel.Position, (UserObjectFlags) 0, true, "Here");
      create.Next(UserObjectAction.ImageID, "Flag");
      try
      {
        server.ExecuteCommand(create);
      }
      catch (DuplicateUserObjectPositionException e)
      {
        Console.WriteLine("Create refused: a waypoint stands there already (" + e.Message + ")");
      }

      SUserObject[] all = (SUserObject[]) server.ExecuteCommand(new LoadUserObjectCmd(null));
      foreach (SUserObject s in all)
        Console.WriteLine("{0}: {1:0.0000} {2:0.0000} colour {3} depth {4:0.0} m temperature {5:0.0} C",
          s.Name, s.Position.LatDeg, s.Position.LonDeg, s.ColorID, s.Depth.InMeters, s.WaterTemperature.InCelsius);

      NavSpace.UserObjectManager.Dispose();
      return 0;
    }
  }
}
