/*
 * Serves a queued read of user objects. Execute picks the lookup by the runtime type of the stored
 * key: null, a Guid, a Guid array, a globe area or a flag pair. Each match is copied into a new
 * SUserObject through Copy, and the copies are returned as an array. When the display option is
 * set, matches are flagged as displayed on both the copies and the managed objects, and the
 * manager saves once.
 */
using System;
using System.Collections;
using System.Text;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.Core.Zones;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.VoyageControl;

namespace Torrimex.Navsuite.UserObjects
{
	[Serializable]
	public class LoadUserObjectCmd : ICommand
	{
		private object _Key;
		private bool _ForDisplay;
		
		public LoadUserObjectCmd(object key) : this(key, false) { }
		public LoadUserObjectCmd(object key, bool forDisplay)
		{
			_Key = key;
			_ForDisplay = forDisplay;
		}
		
		public object Execute()
		{
			UserObjectManager uomgr = (UserObjectManager)NavSpace.UserObjectManager;
			SUserObject[] suobjs = new SUserObject[0];
			SUserObject suobj = null;
			UserObject uobj = null;
			
			// A null key copies every object the manager enumerates into an array sized from its
			// Count.
			if (_Key == null)
			{
				// load all
				suobjs = new SUserObject[uomgr.Count];
				int counter = 0;
				foreach (UserObject uob in uomgr)
				{
					// Copy all the contents of the user object into a new suserobject
					suobj = new SUserObject(uob.ID);
					Copy(uob, suobj);
					suobjs[counter++] = suobj;
				}
			}
			else if (_Key is Guid)
			{
				// Load by ID
				uobj = (UserObject)uomgr.Find((Guid)_Key);
				// An unknown ID yields an empty array rather than null, so callers can tell it
				// apart from an unrecognised key type.
				if (uobj == null)
				{
					suobjs = new SUserObject[0];
				}
				else
				{
					suobj = new SUserObject(uobj.ID);
					Copy(uobj, suobj);
					suobjs = new SUserObject[] { suobj };
				}
			}
			else if (_Key is Guid[])
			{
				// Load by array of ids
				suobjs = FilterForUserObjects(uomgr.Find((Guid[])_Key));
			}
			else if (_Key is GlobeArea)
			{
				// Load by area
				suobjs = FilterForUserObjects(uomgr.Find((GlobeArea)_Key, false));
			}
			else if (_Key is UserObjectFlags[])
			{
				// Load by user object flags
				UserObjectFlags[] flagArr = (UserObjectFlags[])_Key;
				// The key array holds the wanted flag values at index 0 and the mask at index 1,
				// while Find takes the mask first.
				UserObjectFlags flags = flagArr[0];
				UserObjectFlags mask = flagArr[1];
				suobjs = FilterForUserObjects(uomgr.Find(mask, flags));
			}
			else
			{
				// Return null for unknown key
				return null;
			}

			// Display marking runs after the lookup, so it applies to whatever set the key
			// selected, including an empty one.
			if (_ForDisplay)
			{
				MarkForDisplay(suobjs);
			}
			

			return suobjs;
		}

		// will set the display flag, and Save the changes through the user object manager.
		private void MarkForDisplay(SUserObject[] userObjects)
		{
			UserObjectManager om = (UserObjectManager)NavSpace.UserObjectManager;
			UserObject userObject;

			foreach (SUserObject userObj in userObjects)
			{
				// Both the returned copy and the managed object are updated, so the caller's array
				// matches the stored state.
				userObj.Flags |= UserObjectFlags.Displayed;

				userObject = (UserObject)om.Find(userObj.ID);
				userObject.Display = true;
			}

			// An empty result changes nothing, so saving is skipped.
			if (userObjects.Length > 0)
			{
				om.Save();
			}
		}
		
		/// <summary>
		/// Find may return objects that are not user objects; only UserObject instances are kept,
		/// in their original order.
		/// </summary>
		private SUserObject[] FilterForUserObjects(INavObject[] objs)
		{
			ArrayList suobjs = new ArrayList();
			UserObject uobj;
			SUserObject suobj;
			foreach (INavObject obj in objs)
			{
				if (obj is UserObject)
				{
					// Copy all the contents of the user object into a new suserobject
					uobj = (UserObject)obj;
					suobj = new SUserObject(uobj.ID);
					Copy(uobj, suobj);
					suobjs.Add(suobj);
				}
			}
			return (SUserObject[])suobjs.ToArray(typeof(SUserObject));
		}
		
		private void Copy(UserObject uobj, SUserObject suobj)
		{
			suobj.Position = uobj.Position;
			suobj.TimeCreated = uobj.TimeCreated;
			suobj.ImageID = uobj.ImageID;
			suobj.ColorID = uobj.ColorID;
			suobj.GeometryDescriptor = uobj.GeometryDescriptor;
			int warningZoneCount = uobj.WarningZoneCount;
			// Warning zone area descriptors are joined with ';' separators; with no zones,
			// WarningZonesDescriptor is left unassigned.
			if (warningZoneCount > 0)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < warningZoneCount; i++)
					sb.Append(((WarningZone)uobj.WarningZones[i]).AreaDescriptor).Append(';');
				// Drops the trailing ';' left by the loop, so zones A and B give "A;B".
				sb.Length -= 1;
				suobj.WarningZonesDescriptor = sb.ToString();
			}
			suobj.Name = uobj.Name;
			suobj.Notes = uobj.Notes;
			suobj.Depth = uobj.Depth;
			suobj.WaterTemperature = uobj.WaterTemperature;
			suobj.Flags = uobj.Flags;
			suobj.GRI = uobj.GRIIndex;
			suobj.TDPair = uobj.TDPair;
		}
	}
}
