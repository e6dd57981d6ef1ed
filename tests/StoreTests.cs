/*
 * Checks how the store file is read and written. Lines are written by hand, with Signed, or from
 * ToPersistentString, and the space is started so that it loads them. The tests cover every field
 * of the current line form, an older form with an extra '|', and a corrupted checksum, which is
 * skipped while LibraryChecksum is on and loaded when it is off. They also cover an anchor
 * waypoint handed to the vessel, the delayed write, a reload under a comma-decimal culture, and a
 * line that throws. Stored builds UserObjects directly with a fixed image, colour and UTC creation
 * time so that loaded values can be compared.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using System.Threading;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UserObjects;
using Xunit;

namespace UserObjects.Tests
{
  public class StoreTests
  {
    private static UserObject Stored(string name, double lat, double lon, UserObjectFlags flags)
    {
      UserObject uo = new UserObject(Guid.NewGuid());
      uo.Name = name;
      uo.Position = TestSpace.Point(lat, lon);
      uo.Flags = flags;
      uo.ImageID = "Fish1";
      uo.ColorID = 5;
      uo.TimeCreated = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
      return uo;
    }

    [Fact]
    public void LoadsEveryFieldAndSkipsABadChecksumWhileTheCheckIsOn()
    {
      using (TestSpace space = new TestSpace())
      {
        UserObject v2 = Stored("Wreck", 41.5, -70.25, UserObjectFlags.AutoDelete);
        v2.Notes = "deep";
        v2.WaterTemperature = Temperature.Celsius(9.5);
        v2.Depth = Depth.Meters(31.5);
        // The pair is built from two numbers, and the loaded snapshot shows GRI 0.
        v2.TDPair = new TDPair(144000, 263000);
        // only the first zone is stored
        v2.WarningZones = new WarningZone[] {
          new WarningZone(v2, new GlobeArea("41,-71,42,-70"), ZoneFlags.LocalOwner, v2.Position),
          new WarningZone(v2, new GlobeArea("43,-71,44,-70"), ZoneFlags.LocalOwner, v2.Position) };
        // An older-form line whose Guid is random; the area load below finds it at 41.0, -70.0.
        string v1 = TestSpace.Signed("1UO|" + Guid.NewGuid().ToString("N")
          + "|20200101-120000|Old|n|5.5|12.000|Fish2|3|0|4100.0000|N|07000.0000|W|");
        // Signed appends two hex digits, so inserting at Length − 2 puts the '|' between the body
        // and the checksum.
        v1 = v1.Insert(v1.Length - 2, "|"); // V1: one more '|' before the checksum, left out of it
        UserObject bad = Stored("Bad", 41.7, -70.1, 0);
        string badLine = bad.ToPersistentString();
        // The last two digits are replaced with whichever of "00" and "01" differs, so the
        // checksum is wrong for certain.
        badLine = badLine.Substring(0, badLine.Length - 2) + (badLine.EndsWith("00") ? "01" : "00");
        UserObject anchor = Stored("Hook", 41.6, -70.1, UserObjectFlags.Anchor);
        // The bad line sits between good ones to show it does not stop the later lines from
        // loading.
        string[] lines = new string[] { v2.ToPersistentString(), v1, badLine, anchor.ToPersistentString() };
        Directory.CreateDirectory(Path.GetDirectoryName(space.StorePath));
        File.WriteAllLines(space.StorePath, lines);

        space.Start();
        SUserObject s = space.Load(v2.ID);
        Assert.Equal(new object[] { "Wreck", "deep", 9.5, 31.5, "Fish1", (byte) 5, UserObjectFlags.AutoDelete,
          41.5, -70.25, v2.TimeCreated, (short) 0, new TDPair(144000, 263000), "41,-71,42,-70" },
          new object[] { s.Name, s.Notes, s.WaterTemperature.InCelsius, s.Depth.InMeters, s.ImageID, s.ColorID,
          s.Flags, s.Position.LatDeg, s.Position.LonDeg, s.TimeCreated, s.GRI, s.TDPair, s.WarningZonesDescriptor });
        // The older line's Guid was not kept, so it is found by an area around 41,-70.
        s = ((SUserObject[]) space.Run(new LoadUserObjectCmd(new GlobeArea("40.9,-70.1,41.1,-69.9"))))[0];
        Assert.Equal(new object[] { "Old", "n", 5.5, 12.0, "Fish2", (byte) 3, 41.0, -70.0 },
          new object[] { s.Name, s.Notes, s.WaterTemperature.InCelsius, s.Depth.InMeters, s.ImageID, s.ColorID,
          s.Position.LatDeg, s.Position.LonDeg });
        // While the checksum check is on, the corrupted line is skipped.
        Assert.Null(space.Load(bad.ID));
        NavObject hook = (NavObject) space.Manager.Find(anchor.ID);
        // An Anchor-flagged waypoint is handed to the new vessel's anchor watch, gets features
        // "[anchor]" and is displayed.
        Assert.Same(hook, space.Vessel.Anchor.Waypoint);
        Assert.Equal("[anchor]", hook.Features);
        Assert.True(hook.Display);
        space.Manager.Dispose();

        // The same four lines are written again so that the second start reads the bad line
        // whatever disposing left in the file.
        File.WriteAllLines(space.StorePath, lines);
        AppSettingsHelper.LibraryChecksum = false;
        space.Start();
        // With the check off, the corrupted line loads.
        Assert.Equal("Bad", space.Load(bad.ID).Name);
      }
    }

    [Fact]
    public void EditIsWrittenAboutThreeSecondsLater()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        space.Run(new UserObjectCmd(UserObjectAction.Notes, id, "rocks"));
        Thread.Sleep(2000);
        // After 2 s the edit is not yet on disk.
        Assert.False(File.Exists(space.StorePath));
        DateTime until = DateTime.Now.AddSeconds(5);
        // The store is polled for up to 5 more seconds, and the extra 200 ms lets the write finish
        // before the file is read.
        while (!File.Exists(space.StorePath) && DateTime.Now < until)
          Thread.Sleep(100);
        Thread.Sleep(200);
        Assert.Contains("|Reef|rocks|", File.ReadAllText(space.StorePath));
      }
    }

    [Fact]
    public void CreatedWaypointLoadsBackAfterRestart()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id;
        // The current culture is saved so that the finally block can restore it for the other
        // tests, even if loading throws.
        CultureInfo before = CultureInfo.CurrentCulture;
        // saved and loaded where the decimal separator is a comma
        CultureInfo comma = (CultureInfo) CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
          id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41.25, -70.75), 0, true);
          // Disposing and starting again makes the waypoint come back from the file only.
          space.Manager.Dispose();
          space.Start();
        }
        finally
        {
          CultureInfo.CurrentCulture = before;
        }
        SUserObject s = space.Load(id);
        Assert.Equal("Reef", s.Name);
        Assert.Equal(41.25, s.Position.LatDeg, 6);
        Assert.Equal(-70.75, s.Position.LonDeg, 6);
        // A created waypoint with no colour given is expected to get colour 1.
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
        // The first line is expected to throw FormatException while loading; the second is well
        // formed.
        File.WriteAllLines(space.StorePath, new string[] {
          TestSpace.Signed("2UO|" + Guid.NewGuid().ToString("N") + "|20200101-120000|NoVb||||Fish1|1|0|4130.0000|N|07030.0000|W||0|123||"),
          TestSpace.Signed("2UO|" + good.ToString("N") + "|20200101-120000|Good||||Fish1|1|0|4131.0000|N|07030.0000|W|||||") });
        StringWriter report = new StringWriter();
        // The Trace listener catches the report and is removed in finally, so later tests do not
        // write to it.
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
        // The failing line is reported through Trace and skipped, and the good line still loads.
        Assert.Contains("FormatException", report.ToString());
        Assert.Equal(1, space.Manager.Count);
        Assert.Equal("Good", space.Load(good).Name);
      }
    }
  }
}
