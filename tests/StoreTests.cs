using System;

using Torrimex.Navsuite.UserObjects;
using Xunit;

namespace UserObjects.Tests
{
  public class StoreTests
  {
    [Fact]
    public void CreatedWaypointLoadsBackAfterRestart()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Create("Reef", TestSpace.Point(41.25, -70.75), true);
        space.Manager.Dispose();

        space.Start();
        SUserObject s = space.Load(id);
        Assert.Equal("Reef", s.Name);
        Assert.Equal(41.25, s.Position.LatDeg, 6);
        Assert.Equal(-70.75, s.Position.LonDeg, 6);
        Assert.Equal(1, s.ColorID);
        Assert.Equal(18.25, s.Depth.InMeters, 3);
        Assert.Equal(12.5, s.WaterTemperature.InCelsius, 1);
      }
    }
  }
}
