/*
 * Carries one change to a single user object, named by Guid, and can chain further changes to the
 * same object via Next. Execute looks the object up in UserObjectManager, runs every step in
 * order, then marks the object modified and, when any step called Modified, asks the manager for a
 * delayed save and publishes a Modified event. Create and Import build a new object instead; other
 * steps do nothing when no object exists. Most steps also publish their own events or refresh the
 * voyage's waypoint-name channels.
 */
using System;

using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.VoyageControl;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;

namespace Torrimex.Navsuite.UserObjects
{
  /// <summary>
  /// Each action reads its own layout from _Args, so callers must pass arguments in the order and
  /// types the matching switch case casts to.
  /// </summary>
  [Serializable]
  public class UserObjectCmd : ICommand
  {
    /// <summary>
    /// Next link in a singly linked chain of steps that all target _ObjectGuid.
    /// </summary>
    UserObjectCmd _Next;
    UserObjectAction _Action;
    Guid _ObjectGuid;
    object[] _Args;
    /// <summary>
    /// Set by steps whose change must be saved; ExecuteChain folds the flags of later links into
    /// the head.
    /// </summary>
    bool _Modified;

    /// <summary>
    /// An empty Guid is rejected because every step locates its object by it.
    /// </summary>
    public UserObjectCmd(UserObjectAction action, Guid objectGuid, params object[] args)
    {
      if (objectGuid == Guid.Empty)
        throw new ArgumentException();
      _Action = action;
      _ObjectGuid = objectGuid;
      _Args = args;
    }

    /// <summary>
    /// Walks to the tail so steps run in the order they were added.
    /// </summary>
    public void Next(UserObjectAction action, params object[] args)
    {
      if (_Next != null) 
        _Next.Next(action, args);
      else
        _Next = new UserObjectCmd(action, _ObjectGuid, args);
    }

    public object Execute()
    {
      // obj is the object as it was before the chain ran; for Create it is null, so a new object
      // is neither marked modified nor saved here.
      UserObjectManager mgr = (UserObjectManager) NavSpace.UserObjectManager;
      UserObject obj = (UserObject) mgr.Find(_ObjectGuid);
      ExecuteChain(mgr, obj);
      // Save only restarts the manager's delay timer, so several commands in quick succession
      // produce one write.
      if (obj != null)
      {
        obj.Modify();
        if (_Modified)
        {
          mgr.Save();
          EventMediatorFacade.Publish(new UserObjectEventArgs(_ObjectGuid, NavObjectEventType.Modified));
        }
      }
      return null;
    }

    private UserObject ExecuteChain(UserObjectManager mgr, UserObject obj)
    {
      // Returning here also skips all later links, so a chain stops at the first step whose object
      // is missing.
      if (obj == null && 
        _Action != UserObjectAction.Create && _Action != UserObjectAction.Import) return null;
      switch (_Action)
      {
        case UserObjectAction.Create:
        case UserObjectAction.Import:
          if (obj != null)
            throw new ApplicationException("Attempt to create UserObject with existing Guid " + obj.Guid);
          // Create and Import expect _Args as position, UserObjectFlags, bool for capturing vessel
          // readings, then name.
          GlobePoint pos = (GlobePoint) _Args[0];
          // Any object the manager finds for this position with argument 4 blocks creation.
          obj = (UserObject) NavSpace.UserObjectManager.Find(pos, 4);
          if (obj != null)
            throw new DuplicateUserObjectPositionException(obj.ID.ToString());

          string name = (string) _Args[3];
          // Import picks a free name: "Buoy", then "Buoy/1" up to "Buoy/9"; if all ten are taken,
          // a Guid string is appended instead.
          if (_Action == UserObjectAction.Import)
          {
            string newName = name;
            for (int i = 1; i <= 10; ++i)
            {
              obj = (UserObject) NavSpace.UserObjectManager.Find(newName);
              if (obj == null) break;
              newName = name + '/' + i.ToString();
            }
            if (obj != null)
              newName = name + '/' + Guid.NewGuid().ToString("N");
            name = newName;            
          }
          obj = new UserObject(_ObjectGuid);
          obj.TimeCreated = Common.DateTimeProvider.NSDateTime.Instance.UtcNow;
          obj.Position = pos;
          obj.Name = name;
          // -1 means no GRI association; Move checks for it before recomputing the TDPair.
          obj.GRIIndex = -1;
          obj.Flags = (UserObjectFlags) _Args[1];
          bool envData = (bool) _Args[2];
          if (envData)
          {
            obj.WaterTemperature = NavSpace.Vessel.WaterTemperature;
            obj.Depth = NavSpace.Vessel.DepthBelowWater;
          }
          else
          {
            obj.WaterTemperature = Temperature.Unknown;
            obj.Depth = Depth.Unknown;
          }
          // The manager may still add a "/n" suffix if the name collides; Create does not call
          // Modified, so no delayed save is started here.
          mgr.Add(obj);
          EventMediatorFacade.Publish(new UserObjectEventArgs(_ObjectGuid, NavObjectEventType.Created));
          break;
        case UserObjectAction.Delete:
          // The returned waypoint references go out with the Deleted event; obj is then nulled so
          // any later link returns early.
          SWaypointRef[] refs = mgr.Remove(_ObjectGuid);
          NavSpace.Vessel.Voyage.UpdateWaypointNameChannels();
          EventMediatorFacade.Publish(new UserObjectEventArgs(obj.Guid, NavObjectEventType.Deleted, refs));
          obj = null;
          break;
        // Display expects a bool and a second argument that is passed through in the event; it
        // does not call Modified, so nothing is saved.
        case UserObjectAction.Display:
          bool d = (bool) _Args[0];
          obj.Display = d;
          NavObjectEventType ev = d ? NavObjectEventType.Selected : NavObjectEventType.Deselected;
          EventMediatorFacade.Publish(new UserObjectEventArgs(obj.ID, ev, _Args[1]));
          break;
        // Move accepts either a GlobePoint or a TDPair. A new position refreshes the TDPair only
        // for GRI-linked objects, while a TDPair sets the current GRI index and derives the
        // position from it.
        case UserObjectAction.Move:
          object posOrTD = _Args[0];
          if (posOrTD is GlobePoint)
          {
            obj.Position = (GlobePoint) posOrTD;
            if (obj.GRIIndex != -1) // keep association with GRI ID
            {
              obj.GRIIndex = GlobalProperties.Instance.NavigationGRIIndex;

              obj.TDPair = new TDPair(obj.GRIIndex, obj.Position, GlobalProperties.Instance.NavigationTDs);
            }
          }
          else if (posOrTD is TDPair)
          {
            obj.GRIIndex = GlobalProperties.Instance.NavigationGRIIndex;
            obj.TDPair = (TDPair) posOrTD;
            obj.Position = obj.TDPair.ToPosition(GlobalProperties.Instance.NavigationGRIIndex, obj.Position);
          }
          
          // Readings taken at the old spot no longer apply after a move, so both are reset to
          // Unknown.
          obj.WaterTemperature = Temperature.Unknown;
          obj.Depth = Depth.Unknown;
          Modified();
          break;
        case UserObjectAction.Name:
          Rename(obj, _Args[0] as string);
          Modified();
          NavSpace.Vessel.Voyage.UpdateWaypointNameChannels();
          break;
        case UserObjectAction.Notes:
          obj.Notes = _Args[0] as string;
          Modified();
          break;
        case UserObjectAction.Flags:
          // Only bits in mask change: flags 0110 with mask 0011 and value 0001 become 0100 | 0001
          // = 0101.
          int mask = (int) (UserObjectFlags) _Args[0];
          int flags = ((int) (UserObjectFlags) _Args[1]) & mask;
          obj.Flags = (UserObjectFlags) ((int) obj.Flags & ~mask | flags);
          Modified();
          break;
        case UserObjectAction.NameNotes:
          Rename(obj, _Args[0] as string);
          NavSpace.Vessel.Voyage.UpdateWaypointNameChannels();
          obj.Notes = _Args[1] as string;
          Modified();
          break;
        case UserObjectAction.ColorID:
          obj.ColorID = (byte) _Args[0];
          Modified();
          break;
        case UserObjectAction.ImageID:
          obj.ImageID = _Args[0] as string;
          Modified();
          break;
        case UserObjectAction.Geometry:
          obj.GeometryDescriptor = _Args[0] as string;
          Modified();
          break;
        case UserObjectAction.WarningZone:
          ExecuteZoneAction(mgr, obj, (ZoneFlags) _Args[1]);
          break;

        case UserObjectAction.Depth:
          obj.Depth = (Depth) _Args[0];
          Modified();
          break;
        case UserObjectAction.WaterTemperature:
          obj.WaterTemperature = (Temperature) _Args[0];
          Modified();
          break;
      }
      // The object from this step, possibly null after Delete, is handed to the next link.
      if (_Next != null) obj = _Next.ExecuteChain(mgr, obj);
      // Propagates whether any later link changed something, so Execute's check on the head covers
      // the whole chain.
      if (_Next != null) _Modified |= _Next._Modified;
      return obj;
    }

    /// <summary>
    /// Name lookup goes through the manager's upper-cased index, so a case-only clash with another
    /// object throws, while renaming an object to its own name is allowed.
    /// </summary>
    private void Rename(UserObject obj, string name)
    {
      if (obj == null || name == null) return;
      UserObject obj2 = (UserObject) NavSpace.UserObjectManager.Find(name);
      if (obj2 != null && obj2.ID != obj.ID)
        throw new DuplicateWRTNameException(obj2.ID);
      NavSpace.UserObjectManager.Rename(obj, name);
    }

    /// <summary>
    /// A null descriptor removes every zone; otherwise zones are rebuilt from the descriptor with
    /// the given flags against the current vessel position.
    /// </summary>
    private void ExecuteZoneAction(UserObjectManager mgr, UserObject obj, ZoneFlags flgs)
    {
      string wzone = _Args[0] as string;
      if (wzone == null)
      {
        obj.WarningZones = null;
      }
      else
      {
        GlobePoint vesselPos = NavSpace.Vessel.Position;
        GeometryDescriptor gd = new GeometryDescriptor(wzone);
        IGeometry[] geoms = gd.CreateMulti();
        Core.Zones.WarningZone[] zones = new Core.Zones.WarningZone[geoms.Length];
        for (int i = 0; i < geoms.Length; ++i)
          zones[i] = new Core.Zones.WarningZone(obj, geoms[i] as GlobeArea, flgs, vesselPos);
        obj.WarningZones = zones;
      }
      Modified();
    }

    /// <summary>
    /// Marks this link's change for saving; Execute checks it after the whole chain has run.
    /// </summary>
    private void Modified()
    {
      _Modified = true;
    }
  }
}
