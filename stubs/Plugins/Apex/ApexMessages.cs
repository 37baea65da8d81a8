// Stand-in for Apex Path's Apex.Messages: the handler interface and the unit navigation event message.
using UnityEngine;

namespace Apex.Messages
{
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}

	/// <summary>
	/// Posted on the message bus by a unit's steering when it reaches a waypoint or its destination.
	/// Every subscriber gets every unit's messages; entity names the unit, and a handler that acts
	/// on the message sets isHandled.
	/// </summary>
	public class UnitNavigationEventMessage
	{
		public enum Event
		{
			None,
			WaypointReached,
			DestinationReached,
			Stuck,
			StoppedDestinationBlocked,
			StoppedNoRouteExists,
			StoppedUnitOutsideGrid,
			StoppedRequestDecayed,
		}

		public GameObject entity;
		public Event eventCode;
		public bool isHandled;

		public UnitNavigationEventMessage(GameObject entity)
		{
			this.entity = entity;
		}
	}
}
