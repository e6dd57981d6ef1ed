/*
 * Holds a user-placed waypoint: name, notes, water temperature and depth readings, image and
 * colour IDs, a flag bitset, optional warning zones and GRI time-difference data.
 * ToPersistentString turns it into one pipe-delimited "2UO" record, which UserObjectBuilder.Create
 * parses back. The record ends with two hex digits from UserObjectBuilder.CheckSum, computed over
 * every character before them. AnchorPoint, AutoDelete and Display are views onto single bits of
 * Flags, so setting Flags directly changes all three.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

using Torrimex.Toolkit.PersistentCollections;
using Torrimex.Navsuite.VoyageControl;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.UserObjects
{
  /// <summary>
  /// The object's Guid serves as ID, PID and persistence key, so the ID setter also changes the key
  /// the record is written under.
  /// </summary>
  public class UserObject : NavObject, IWayPoint, IPosition, IPersistentItem
  {
    private Depth _Depth = Depth.Unknown;
    private Temperature _WaterTemperature = Temperature.Unknown;
    private string _Notes, _Geometry, _ImageID;
    private byte _ColorID;
    private UserObjectFlags _Flags;
    // ---- GRI Stuff ------
    private TDPair _TDPair;
    private short _GRIIndex;

    public UserObject(Guid guid)
      : base(guid)
    {
      // New objects start with colour 1 rather than 0.
      _ColorID = 1;
    }

    #region IWayPoint Members

    public Guid ID
    {
      get { return _Guid; }
      set { _Guid = value; }
    }

    public string Notes
    {
      get { return _Notes; }
      set { _Notes = value; }
    }

    public string GeometryDescriptor
    {
      get { return _Geometry; }
      set { _Geometry = value; }
    }

    public string ImageID
    {
      get { return _ImageID; }
      set { _ImageID = value; }
    }

    public byte ColorID
    {
      get { return _ColorID; }
      set { _ColorID = value; }
    }

    /// <summary>
    /// Read-only; the anchor bit can only be changed through Flags.
    /// </summary>
    public bool AnchorPoint
    {
      get { return (_Flags & UserObjectFlags.Anchor) != 0; }
    }

    public bool AutoDelete
    {
      get { return (_Flags & UserObjectFlags.AutoDelete) != 0; }
      set
      {
        if (value)
          _Flags |= UserObjectFlags.AutoDelete;
        else
          _Flags &= ~UserObjectFlags.AutoDelete;
      }
    }

    public override bool Display
    {
      get { return (_Flags & UserObjectFlags.Displayed) != 0; }
      set
      {
        if (value)
          _Flags |= UserObjectFlags.Displayed;
        else
          _Flags &= ~UserObjectFlags.Displayed;
      }
    }
    #endregion

    public Depth Depth
    {
      get { return _Depth; }
      set { _Depth = value; }
    }

    public Temperature WaterTemperature
    {
      get { return _WaterTemperature; }
      set { _WaterTemperature = value; }
    }

    /// <summary>
    /// Stored as hex in the record, so for example Anchor plus Displayed bits written as 5 read
    /// back as the same combination.
    /// </summary>
    public UserObjectFlags Flags
    {
      get { return _Flags; }
      set { _Flags = value; }
    }

    /// <summary>
    /// When IsNull, the record gets three empty fields in place of GRI index, Va and Vb.
    /// </summary>
    public TDPair TDPair
    {
      get { return _TDPair; }
      set { _TDPair = value; }
    }

    public short GRIIndex
    {
      get { return _GRIIndex; }
      set { _GRIIndex = value; }
    }

    #region IPersistentItem Members

    /// <summary>
    /// Same Guid as ID; the persistent collection identifies records by it.
    /// </summary>
    public Guid PID
    {
      get { return _Guid; }
    }

    /// <summary>
    /// Field order must match UserObjectBuilder's V2 regex: guid, created time, name, notes,
    /// temperature, depth, image, colour, flags, latitude and hemisphere, longitude and hemisphere,
    /// zone, GRI, Va, Vb, checksum.
    /// </summary>
    public string ToPersistentString()
    {
      StringBuilder sb =
        new StringBuilder( "2UO");
      sb.Append( '|' ).Append( _Guid.ToString("N").ToUpper() )
        .Append( '|' ).Append( _Created.ToString(UserObjectBuilder.DateTimeFmt, CultureInfo.InvariantCulture) )
        .Append( '|' ).Append( Name )
        .Append( '|' ).Append( Notes ).Append('|');
      // An unknown temperature leaves the field empty, which the builder reads back as Unknown.
      if (!WaterTemperature.IsUnknown())
        sb.Append(WaterTemperature.InCelsius.ToString("0.0", CultureInfo.InvariantCulture));
      sb.Append('|');
      // Only positive depths are written, so a depth of zero or less also comes back as Unknown.
      if (Depth.InMeters > 0)
        sb.Append(Depth.InMeters.ToString("0.000", CultureInfo.InvariantCulture));
      sb.Append('|');
      // Flags are cast to uint and written in hex, matching the HexNumber parse in the builder.
      sb.Append( ImageID ).Append( '|' )
        .Append( ColorID ).Append( '|' )
        .Append( ((uint)Flags).ToString("X") ).Append( '|' );

      // LatLon supplies the degrees-minutes field and the hemisphere letter with a separating
      // pipe, e.g. 12.5 becomes 1230.0000|N.
      sb.Append( UserObjectBuilder.LatLon(Position.LatDeg, true) ).Append('|')
        .Append( UserObjectBuilder.LatLon(Position.LonDeg, false) ).Append('|');

      // Only the first zone's AreaDescriptor is written; on load the builder rebuilds zones from
      // that one descriptor.
      if (WarningZones != null)
      {
        Core.Zones.WarningZone zone = (Core.Zones.WarningZone) WarningZones[0];
        sb.Append(zone.AreaDescriptor);
      }
      sb.Append('|');
      // it is even possible to make V1 or V2 waypoint depending on format of
      // stored coordinates. But no sense.
      if (_TDPair.IsNull)
        sb.Append("|||");
      else
        sb.Append(_GRIIndex).Append('|')
          .Append(_TDPair.Va).Append('|')
          .Append(_TDPair.Vb).Append('|');
      // The XOR of low bytes fits in 0..255, so X2 always gives exactly the two hex digits the
      // regex expects.
      sb.Append(UserObjectBuilder.CheckSum(sb.ToString(), 0, sb.Length).ToString("X2"));
      return sb.ToString();
    }

    /// <summary>
    /// User objects have no subitems; this matches the builder's SubitemCount of 0.
    /// </summary>
    public IEnumerable GetSubitems()
    {
      return null;
    }

    #endregion
  }
}
