/*
 * Checks every form of LoadUserObjectCmd: all, by Guid, by a Guid list, by area, by name, by Guid
 * while showing it, and by flags. It also checks GenerateUserObjectsCmd and the manager's own
 * lookups. Run returns an object, which is cast to an SUserObject array.
 */
using System;

using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UserObjects;
using Xunit;

namespace UserObjects.Tests
{
  public class QueryTests
  {
    [Fact]
    public void LoadsSnapshotsByEachKind()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid a = space.Add(UserObjectAction.Create, "A", TestSpace.Point(41, -70), 0, false);
        Guid b = space.Add(UserObjectAction.Create, "B", TestSpace.Point(45, -60), 0, false);
        // A null argument loads every waypoint.
        Assert.Equal(2, ((SUserObject[]) space.Run(new LoadUserObjectCmd(null))).Length);
        Assert.Equal(a, space.Load(a).ID);
        // An unknown Guid yields an empty array, which Load turns into null.
        Assert.Null(space.Load(Guid.NewGuid()));
        // Guids with no waypoint are dropped from the result.
        SUserObject[] res = (SUserObject[]) space.Run(new LoadUserObjectCmd(new Guid[] { b, Guid.NewGuid() }));
        Assert.Equal(b, Assert.Single(res).ID);
        // The area takes A at 41,-70 but not B at 45,-60.
        res = (SUserObject[]) space.Run(new LoadUserObjectCmd(new GlobeArea("40,-71,42,-69")));
        Assert.Equal(a, Assert.Single(res).ID);
        // A name argument returns null, not an empty array.
        Assert.Null(space.Run(new LoadUserObjectCmd("A")));

        // Passing true with the Guid shows that waypoint: Displayed is set in the snapshot and
        // Display on the object, and A is left hidden.
        res = (SUserObject[]) space.Run(new LoadUserObjectCmd(b, true));
        Assert.Equal(UserObjectFlags.Displayed, res[0].Flags);
        Assert.True(((UserObject) space.Manager.Find(b)).Display);
        Assert.False(((UserObject) space.Manager.Find(a)).Display);
      }
    }

    [Fact]
    public void GeneratesTheCountWithinItsRanges()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        space.Run(new GenerateUserObjectsCmd(TestSpace.Point(41, -70), 25));
        Assert.Equal(25, space.Manager.Count);
        double r = Math.PI / 180;
        foreach (UserObject uo in space.Manager)
        {
          double lat = uo.Position.LatDeg * r, lon = uo.Position.LonDeg * r;
          // Spherical law of cosines from 41 N 70 W; the longitude difference is lon − (−70) = lon
          // + 70.
          double arc = Math.Acos(Math.Sin(41 * r) * Math.Sin(lat) + Math.Cos(41 * r) * Math.Cos(lat) * Math.Cos(lon + 70 * r));
          // The arc in degrees times 60 gives nautical miles, so every point must lie within 300
          // NM.
          Assert.InRange(arc / r * 60, 0, 300); // NM
          Assert.InRange(uo.ColorID, 1, 6);
          Assert.InRange(uo.WaterTemperature.InCelsius, 5, 10);
          Assert.InRange(uo.Depth.InMeters, 10, 30);
        }
      }
    }

    [Fact]
    public void ManagerFindsByNameAndAreaAndSuffixesATakenName()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid first = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        Guid second = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(45, -60), 0, false);
        // Create suffixes a taken name with /0.
        Assert.Equal("Reef/0", space.Load(second).Name);
        Assert.Equal(first, space.Manager.Find("rEEF").Guid);
        Assert.Equal(new Guid[] { second }, space.Manager.FindInside(new GlobeArea("44,-61,46,-59")));
      }
    }

    [Fact]
    public void LoadByFlagsTakesFlagsThenMask()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        space.Add(UserObjectAction.Create, "Anchor", TestSpace.Point(41, -70), UserObjectFlags.Anchor, false);
        Guid plain = space.Add(UserObjectAction.Create, "Plain", TestSpace.Point(42, -70), 0, false);
        // The first element holds the values and the second the mask, so the Anchor bit must be
        // clear. Plain has 0 & Anchor = 0 and matches; the anchor waypoint has Anchor and is left
        // out.
        SUserObject[] res = (SUserObject[]) space.Run(new LoadUserObjectCmd(
          new UserObjectFlags[] { 0, UserObjectFlags.Anchor }));
        Assert.Single(res);
        Assert.Equal(plain, res[0].ID);
      }
    }
  }
}
