/*
 * Names the kinds of change a user object can undergo, from creation and deletion to single
 * property edits.
 */
using System;
using System.Reflection;

namespace Torrimex.Navsuite.UserObjects
{
	[Obfuscation(Feature="renaming")]
	public enum UserObjectAction
	{
		None,
		Create,
		Delete,
		Import,
		ImageID,
		Geometry,
		WarningZone,
		ColorID,
		Move,
		Name,
		Notes,
		NameNotes,
		Depth,
		WaterTemperature,
		Display,
		Flags
	}
}
