/*
 * Carries one event about a waypoint: its Guid, what happened to it and an optional payload, all
 * fixed at construction and read back only through getters.
 */
using System;

using Torrimex.Navsuite.Core;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
  /// <summary>
  /// Something happened to a waypoint; Data carries what goes with it.
  /// </summary>
  public class UserObjectEventArgs : EventArgs
  {
    private Guid _ObjectGuid;
    private NavObjectEventType _EventType;
    private object _Data;

    /// <summary>
    /// Forwards to the three-argument constructor with null, so Data is null for events that carry
    /// nothing extra.
    /// </summary>
    public UserObjectEventArgs(Guid objectGuid, NavObjectEventType eventType)
      : this(objectGuid, eventType, null)
    {}

    public UserObjectEventArgs(Guid objectGuid, NavObjectEventType eventType, object data)
    {
      _ObjectGuid = objectGuid;
      _EventType = eventType;
      _Data = data;
    }

    public Guid ObjectGuid
    {
      get { return _ObjectGuid; }
    }

    public NavObjectEventType EventType
    {
      get { return _EventType; }
    }

    public object Data
    {
      get { return _Data; }
    }
  }
}
