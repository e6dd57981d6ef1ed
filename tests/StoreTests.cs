using System;
using System.Diagnostics;
using System.IO;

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
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41.25, -70.75), 0, true);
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

    [Fact]
    public void LineThatThrowsIsReportedAndOthersLoad()
    {
      using (TestSpace space = new TestSpace())
      {
        Directory.CreateDirectory(Path.GetDirectoryName(space.StorePath));
        Guid good = Guid.NewGuid();
        File.WriteAllLines(space.StorePath, new string[] {
          TestSpace.Signed("2UO|" + Guid.NewGuid().ToString("N") + "|20200101-120000|NoVb||||Fish1|1|0|4130.0000|N|07030.0000|W||0|123||"),
          TestSpace.Signed("2UO|" + good.ToString("N") + "|20200101-120000|Good||||Fish1|1|0|4131.0000|N|07030.0000|W|||||") });
        StringWriter report = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(report);
        Trace.Listeners.Add(listener);
        try
        {
          space.Start();
        }
        finally
        {
          Trace.Listeners.Remove(listener);
        }
        Assert.Contains("FormatException", report.ToString());
        Assert.Equal(1, space.Manager.Count);
        Assert.Equal("Good", space.Load(good).Name);
      }
    }
  }
}
