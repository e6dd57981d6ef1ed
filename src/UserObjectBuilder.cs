/*
 * Parses one stored text line into a UserObject and registers it with NavSpace, and also offers
 * the checksum and coordinate formatting helpers that UserObject uses when writing. Create tries
 * the V2 pattern first and falls back to V1; V2 adds GRI, Va and Vb fields and allows dashes in
 * the guid. The checksum is verified only when the LibraryChecksum app setting is on. A line that
 * matches neither pattern or fails the checksum yields null.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using Torrimex.Toolkit.PersistentCollections;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.VoyageControl;

namespace Torrimex.Navsuite.UserObjects
{
  public class UserObjectBuilder : IPersistentItemBuilder
  {
    /// <summary>
    /// Shared by writer and parser, so the created time round-trips at whole-second precision.
    /// </summary>
    public const string DateTimeFmt = "yyyyMMdd-HHmmss";

    /// <summary>
    /// XOR of the low byte of each character in s[start..end).
    /// </summary>
    public static int CheckSum(string s, int start, int end)
    {
      int res = 0;
      for (int i = start; i < end; ++i)
        res ^= s[i] & 0xff;
      return res;
    }

    /// <summary>
    /// Splits an absolute angle into whole degrees and decimal minutes; e.g. -73.25 gives 073 and
    /// 15.0000, then W. A zero angle takes N or E because Math.Sign returns 0.
    /// </summary>
    public static string LatLon(double deg, bool lat)
    {
      int sign = Math.Sign(deg);
      deg = Math.Abs(deg);
      int intDeg = (int)deg;
      double minutes = (deg - intDeg) * 60;
      // The trailing pipe puts the hemisphere letter in its own field after the minutes.
      string degMin = minutes.ToString("00.0000", CultureInfo.InvariantCulture) + '|';
      if (lat)
      {
        return intDeg.ToString("00") + degMin + "NS"[sign < 0 ? 1 : 0];
      }
      else
      {
        return intDeg.ToString("000") + degMin + "EW"[sign < 0 ? 1 : 0];
      }
    }
    // ------------------ V1 Parser ------------------    
    private static Regex _Parser1 =
      new Regex(
        @"^1UO\|(?<uoid>[0-9A-F]*)\|(?<dt>\d{8}\-\d{6})\|(?<name>[^\|]*)\|(?<notes>[^\|]*)\|(?<wtemp>[^\|]*)\|(?<depth>[^\|]*)\|(?<img>[^\|]+)\|(?<color>\d)\|(?<flags>[^\|]+)\|(?<latd>\d\d)(?<latm>\d\d\.\d+)\|(?<ns>[NS])\|(?<lond>\d\d\d)(?<lonm>\d\d\.\d+)\|(?<ew>[EW])\|(?<wzone>[^\|]*)\|(?<check>[0-9A-F]{2})", 
        RegexOptions.IgnoreCase | RegexOptions.Compiled|RegexOptions.IgnorePatternWhitespace);

    // ------------------ V2 Parser ------------------
    private static Regex _Parser2 =
      new Regex( @"^2UO\|(?<uoid>[0-9A-F-]*)\|(?<dt>\d{8}\-\d{6})\|(?<name>[^\|]*)\|(?<notes>[^\|]*)\|(?<wtemp>[^\|]*)\|(?<depth>[^\|]*)\|(?<img>[^\|]+)\|(?<color>\d)\|(?<flags>[^\|]+)\|(?<latd>\d\d)(?<latm>\d\d\.\d+)\|(?<ns>[NS])\|(?<lond>\d\d\d)(?<lonm>\d\d\.\d+)\|(?<ew>[EW])\|(?<wzone>[^\|]*)\|(?<gri>[^\|]*)\|(?<vA>[^\|]*)\|(?<vB>[^\|]*)\|(?<check>[0-9A-F]{2})",
          RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant );

      /// <summary>
      /// The boolean passed to each Angle is true for N and E, carrying the sign the text stores as
      /// a letter.
      /// </summary>
      public static GlobePoint ParsePosition( GroupCollection g )
      {
        Angle latd = new Angle(
          Int32.Parse( g["latd"].Value ),
          Double.Parse( g["latm"].Value, CultureInfo.InvariantCulture ),
          g["ns"].Value == "N" );

        Angle lond = new Angle(
          Int32.Parse( g["lond"].Value ),
          Double.Parse( g["lonm"].Value, CultureInfo.InvariantCulture ),
          g["ew"].Value == "E" );
        return new GlobePoint( latd, lond );
      }

    /// <summary>
    /// Read once per builder, so a change to the setting affects only builders created later.
    /// </summary>
    private bool _CheckLine;

    public UserObjectBuilder()
    {
      _CheckLine = AppSettingsHelper.LibraryChecksum;
    }

    public IPersistentItem Create(string line)
    {
      Match mt = _Parser2.Match(line);
      bool v2 = mt.Success;
      if (!v2)
      {
        mt = _Parser1.Match(line);
        if (!mt.Success) return null;
      }
      GroupCollection g = mt.Groups;
      int check = Int32.Parse( g["check"].Value, NumberStyles.HexNumber );
      // A V2 checksum covers everything before the final two hex digits, as UserObject writes it;
      // for V1 lines the last three characters are left out.
      int checkEnd = v2 ? line.Length - 2 : line.Length - 3;
      if (_CheckLine && CheckSum(line, 0, checkEnd) != check) return null;
      Guid uoid = new Guid( g["uoid"].Value );
      UserObject obj = new UserObject(uoid);
      DateTime dt = DateTime.ParseExact( g["dt"].Value, DateTimeFmt, CultureInfo.InvariantCulture );
      // The stored time is treated as UTC because the writer formats _Created without conversion.
      obj.InitUTC(DateTime.SpecifyKind(dt, DateTimeKind.Utc));

      obj.Name = g["name"].Value;
      obj.Notes = g["notes"].Value;

      string s = g["wtemp"].Value;
      // An empty field means unknown.
      obj.WaterTemperature = (s != String.Empty) ? Temperature.Celsius( Double.Parse(s, CultureInfo.InvariantCulture) ) : Temperature.Unknown;
      s = g["depth"].Value;
      // Depth follows the same empty-means-Unknown rule as temperature.
      obj.Depth = (s != String.Empty ) ? Depth.Meters( Double.Parse(s, CultureInfo.InvariantCulture) ) : Depth.Unknown;
      obj.ImageID = g["img"].Value;
      obj.ColorID = Byte.Parse( g["color"].Value );
      obj.Flags = (UserObjectFlags) UInt32.Parse(g["flags"].Value, NumberStyles.HexNumber );
      obj.Position = ParsePosition( g );

      GlobePoint vesselPos = NavSpace.Vessel.Position;
      string wzs = g["wzone"].Value;
      if (wzs != String.Empty)
      {
        GeometryDescriptor gd = new GeometryDescriptor(wzs);
        IGeometry[] geoms = gd.CreateMulti();
        Core.Zones.WarningZone[] zones = new Core.Zones.WarningZone[geoms.Length];
        // Zones of an anchor object get the LocalOwnerUO owner flag; all others get LocalOwner.
        // Both are relative zones built against the vessel position at load time.
        ZoneFlags flgs = obj.AnchorPoint ? (ZoneFlags.LocalOwnerUO | ZoneFlags.RelZone)
          : (ZoneFlags.LocalOwner | ZoneFlags.RelZone);
        for (int i = 0; i < geoms.Length; ++i)
          zones[i] = new Core.Zones.WarningZone(obj, (GlobeArea) geoms[i], flgs, vesselPos);
        obj.WarningZones = zones;
      }
      // V1 lines carry no GRI data, so those objects keep the default GRI index and an unset
      // TDPair.
      if (v2) // GRI stuff
      {
        string gris = g["gri"].Value;
        if (!String.IsNullOrEmpty(gris))
          obj.GRIIndex = Int16.Parse(gris);
        string va = g["vA"].Value;
        // Vb is parsed only when Va is present; the two form one pair.
        if (!String.IsNullOrEmpty(va))
        {
          obj.TDPair = new TDPair(Int32.Parse(va), Int32.Parse(g["vB"].Value));
        }
      }
      // Each parsed object is registered with NavSpace before being returned to the caller.
      NavSpace.Add(obj);
      return obj;
    }

    /// <summary>
    /// No-op: records are single lines with no subitems.
    /// </summary>
    public void Add(string nextLine)
    {
      
    }

    public int SubitemCount
    {
      get { return 0; }
    }
  }
}
