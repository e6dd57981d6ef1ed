/*
 * Queues a request to create user objects: the constructor stores a position and a count, and
 * Execute later hands both to the shared user object manager and returns null.
 */
using System;
using Torrimex.Navsuite.Core;
using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.VoyageControl;

namespace Torrimex.Navsuite.UserObjects
{
	[Serializable]
	public class GenerateUserObjectsCmd : ICommand
	{
		private GlobePoint _Pos;
		private int _Count;
		
		public GenerateUserObjectsCmd(GlobePoint pos, int count)
		{
			_Pos = pos;
			_Count = count;
		}
		
		public object Execute()
		{
			UserObjectManager uomgr = (UserObjectManager)NavSpace.UserObjectManager;
			uomgr.Generate(_Pos, _Count);

			return null;
		}
	}
}
