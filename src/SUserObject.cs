/*
 * Holds a user object's data as public fields; only the ID is fixed by the constructor and
 * read-only afterwards.
 */
using System;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.UserObjects
{
  /// <summary>
  /// A snapshot of a user object, as LoadUserObjectCmd returns it.
  /// </summary>
  [Serializable]
  public class SUserObject
  {
    /// <summary>
    /// Set only by the constructor, so a snapshot's ID cannot change.
    /// </summary>
    private Guid _ID;

    public GlobePoint Position;
    public DateTime TimeCreated;
    public string Name, Notes, ImageID, GeometryDescriptor, WarningZonesDescriptor;
    public byte ColorID;
    public Depth Depth;
    public Temperature WaterTemperature;
    public UserObjectFlags Flags;
    public short GRI;
    public TDPair TDPair;

    public SUserObject(Guid id)
    {
      _ID = id;
    }

    public Guid ID
    {
      get { return _ID; }
    }
  }
}
