/*
 * Exercises each UserObjectCmd action against a fresh navigation space, run through the data cache
 * server as a host would. Every test starts a TestSpace, whose vessel carries 12.5 °C and 18.25 m,
 * and adds waypoints with Add. It then runs commands, some of them chained with Next, and checks
 * three things: snapshots from Load, lookups on the manager, and the "EventType Guid" strings
 * gathered in Events. Expected failures are checked as thrown exception types.
 */
using System;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UserObjects;
using Torrimex.Navsuite.VoyageControl;
using Xunit;

namespace UserObjects.Tests
{
  public class CommandTests
  {
    [Fact]
    public void CreateTakesReadingsOnlyWhenAskedAndRefusesATakenPosition()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        // With envData true the waypoint takes the vessel's readings, which is why 18.25 m and
        // 12.5 °C are expected below.
        Guid asked = space.Add(UserObjectAction.Create, "A", TestSpace.Point(41, -70), 0, true);
        Guid plain = space.Add(UserObjectAction.Create, "B", TestSpace.Point(42, -70), 0, false);
        Assert.Equal(18.25, space.Load(asked).Depth.InMeters);
        Assert.Equal(12.5, space.Load(asked).WaterTemperature.InCelsius);
        // Without readings, depth is NaN and temperature is unknown rather than zero.
        Assert.True(Double.IsNaN(space.Load(plain).Depth.InMeters));
        Assert.True(space.Load(plain).WaterTemperature.IsUnknown());
        Assert.Contains("Created " + asked, space.Events);
        // A point 0.00005° of latitude from A, about 0.003 NM or 5.6 m, is expected to count as
        // the same position.
        Assert.Throws<DuplicateUserObjectPositionException>(delegate {
          space.Add(UserObjectAction.Create, "C", TestSpace.Point(41.00005, -70), 0, false); });
        // Reusing the Guid of an existing waypoint throws, even with a free name and position.
        Assert.Throws<ApplicationException>(delegate {
          space.Run(new UserObjectCmd(UserObjectAction.Create, plain, TestSpace.Point(43, -70), (UserObjectFlags) 0, false, "D")); });
      }
    }

    [Fact]
    public void ImportOfTakenNameTriesNameSlashOneToNine()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        // Creating "Buoy" first makes the name taken for every import that follows.
        space.Add(UserObjectAction.Create, "Buoy", TestSpace.Point(41, -70), 0, false);
        Guid[] ids = new Guid[11];
        // Points 0.01° apart keep the imports clear of the position check, so only the name
        // clashes.
        for (int i = 1; i <= 10; ++i)
          ids[i] = space.Add(UserObjectAction.Import, "Buoy", TestSpace.Point(41 + i * 0.01, -70), 0, false);
        // Import numbers a taken name from /1 up to /9, while Create starts at /0 (see the query
        // tests).
        Assert.Equal("Buoy/1", space.Load(ids[1]).Name);
        Assert.Equal("Buoy/9", space.Load(ids[9]).Name);
        // all ten taken
        Assert.Equal(5 + 32, space.Load(ids[10]).Name.Length);
      }
    }

    [Fact]
    public void DeleteDropsTheWaypointAndItsName()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        space.Run(new UserObjectCmd(UserObjectAction.Delete, id));
        Assert.Null(space.Manager.Find(id));
        // The name is released along with the waypoint, so a name lookup finds nothing.
        Assert.Null(space.Manager.Find("Reef"));
        Assert.Contains("Deleted " + id, space.Events);
        // A waypoint created with a null name can still be deleted.
        Guid unnamed = space.Add(UserObjectAction.Create, null, TestSpace.Point(42, -70), 0, false);
        space.Run(new UserObjectCmd(UserObjectAction.Delete, unnamed));
        Assert.Null(space.Manager.Find(unnamed));
        // an unknown Guid is skipped
        space.Run(new UserObjectCmd(UserObjectAction.Notes, id, "gone"));
        // The edit on the deleted Guid throws nothing and publishes no Modified event.
        Assert.DoesNotContain("Modified " + id, space.Events);
      }
    }

    [Fact]
    public void EachEditChangesTheWaypointAndPublishesModified()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        // "Other" exists so that renaming to "OTHER" clashes; the clash ignores case.
        space.Add(UserObjectAction.Create, "Other", TestSpace.Point(42, -70), 0, false);
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), UserObjectFlags.Displayed, false);
        Assert.Throws<DuplicateWRTNameException>(delegate {
          space.Run(new UserObjectCmd(UserObjectAction.Name, id, "OTHER")); });
        // Each action is run with the arguments at the same index in args.
        UserObjectAction[] actions = new UserObjectAction[] { UserObjectAction.Name, UserObjectAction.Notes,
          UserObjectAction.NameNotes, UserObjectAction.ColorID, UserObjectAction.ImageID, UserObjectAction.Geometry,
          UserObjectAction.Depth, UserObjectAction.WaterTemperature, UserObjectAction.Flags };
        object[][] args = new object[][] { new object[] { "Shoal" }, new object[] { "n1" },
          new object[] { "Bank", "n2" }, new object[] { (byte) 6 }, new object[] { "Flag" },
          new object[] { "41,-71,42,-70" }, new object[] { Depth.Meters(7) }, new object[] { Temperature.Celsius(3) },
          // only the bits under the mask change: Displayed is cleared, Anchor stays unset
          new object[] { UserObjectFlags.AutoDelete | UserObjectFlags.Displayed,
            UserObjectFlags.AutoDelete | UserObjectFlags.Anchor } };
        for (int i = 0; i < actions.Length; ++i)
          space.Run(new UserObjectCmd(actions[i], id, args[i]));
        // Every one of the nine edits, the renames included, publishes its own Modified event.
        Assert.Equal(actions.Length, space.Events.FindAll(delegate(string e) { return e == "Modified " + id; }).Count);
        SUserObject s = space.Load(id);
        // Name and then NameNotes both rename, so "Bank" and "n2" remain. The flags go from
        // Displayed to AutoDelete: the first argument is the mask, AutoDelete|Displayed, and the
        // second holds the new values, AutoDelete|Anchor.
        Assert.Equal(new object[] { "Bank", "n2", (byte) 6, "Flag", "41,-71,42,-70", 7.0, 3.0, UserObjectFlags.AutoDelete },
          new object[] { s.Name, s.Notes, s.ColorID, s.ImageID, s.GeometryDescriptor, s.Depth.InMeters,
          s.WaterTemperature.InCelsius, s.Flags });
        // The rename frees "Reef", and the new name is found regardless of case.
        Assert.Null(space.Manager.Find("Reef"));
        Assert.Equal(id, space.Manager.Find("BANK").Guid);
      }
    }

    [Fact]
    public void MoveClearsReadingsAndKeepsTheTDPairOfAWaypointTiedToAGRI()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        // envData true gives the waypoint readings, so the move can be seen to clear them.
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, true);
        // Readings belong to the old spot, so a plain move drops them, and no TD pair is set yet.
        space.Run(new UserObjectCmd(UserObjectAction.Move, id, TestSpace.Point(41.3, -70.2)));
        SUserObject s = space.Load(id);
        Assert.True(Double.IsNaN(s.Depth.InMeters));
        Assert.True(s.WaterTemperature.IsUnknown());
        Assert.True(s.TDPair.IsNull);

        // Moving by a TD pair with GRI 0 sets the position from the pair and ties the waypoint to
        // that GRI.
        TDPair pair = new TDPair(0, TestSpace.Point(41.4, -70.3), "WX");
        space.Run(new UserObjectCmd(UserObjectAction.Move, id, pair));
        s = space.Load(id);
        // The stored position, converted back with the same GRI and "WX", gives the same pair.
        Assert.Equal(pair, new TDPair(0, s.Position, "WX"));
        Assert.Equal(41.4, s.Position.LatDeg, 3);

        GlobePoint to = TestSpace.Point(41.2, -70.4);
        // Once tied, a plain move recomputes the pair for the new point with the same GRI and
        // "WX".
        space.Run(new UserObjectCmd(UserObjectAction.Move, id, to));
        Assert.Equal(new TDPair(0, to, "WX"), space.Load(id).TDPair);
      }
    }

    [Fact]
    public void DisplayPublishesSelectedAndDeselected()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        // Display true sets the Displayed flag and publishes Selected; false clears it and
        // publishes Deselected.
        space.Run(new UserObjectCmd(UserObjectAction.Display, id, true, null));
        Assert.Equal(UserObjectFlags.Displayed, space.Load(id).Flags);
        space.Run(new UserObjectCmd(UserObjectAction.Display, id, false, null));
        Assert.Equal((UserObjectFlags) 0, space.Load(id).Flags);
        Assert.Contains("Selected " + id, space.Events);
        Assert.Contains("Deselected " + id, space.Events);
      }
    }

    [Fact]
    public void WarningZonesComeFromTheDescriptorAndNullClearsThem()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        // Two areas joined by ';' come back as the same descriptor; a null descriptor removes
        // every zone.
        space.Run(new UserObjectCmd(UserObjectAction.WarningZone, id, "41,-71,42,-70;43,-71,44,-70", ZoneFlags.LocalOwner));
        Assert.Equal("41,-71,42,-70;43,-71,44,-70", space.Load(id).WarningZonesDescriptor);
        space.Run(new UserObjectCmd(UserObjectAction.WarningZone, id, null, ZoneFlags.LocalOwner));
        Assert.Null(space.Load(id).WarningZonesDescriptor);
      }
    }

    [Fact]
    public void ChainSavesWhenALaterStepModifies()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        // The Display step alone is not relied on here; the ColorID step appended with Next must
        // bring the Modified event.
        UserObjectCmd cmd = new UserObjectCmd(UserObjectAction.Display, id, true, null);
        cmd.Next(UserObjectAction.ColorID, (byte) 4);
        space.Run(cmd);
        Assert.Contains("Modified " + id, space.Events);
      }
    }
  }
}
