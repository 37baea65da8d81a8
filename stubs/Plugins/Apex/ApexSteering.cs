// Stand-in for Apex Steering's components (SteerableUnitComponent, SteerForPathComponent, HumanoidSpeedComponent) and the unit facade: a unit told a destination walks straight to it at its speed each frame and posts UnitNavigationEventMessage on the message bus. The underscore fields are public, as in the project's edited Apex.
using System.Collections.Generic;
using Apex.Messages;
using Apex.Services;
using Apex.Units;
using UnityEngine;

namespace Apex.Units
{
	/// <summary>
	/// The handle of a steerable unit.
	/// </summary>
	public interface IUnitFacade : IGameObjectComponent
	{
		Vector3 position
		{
			get;
		}
	}

	internal class UnitFacade : IUnitFacade
	{
		readonly GameObject owner;

		public UnitFacade(GameObject owner)
		{
			this.owner = owner;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Vector3 position
		{
			get { return owner.transform.position; }
		}
	}
}

namespace Apex.Steering.Components
{
	/// <summary>
	/// Moves the unit each frame toward the current waypoint of the SteerForPathComponent on the
	/// same object, at the HumanoidSpeedComponent's chosen speed, turning it to face the way it
	/// goes. Both this component and the path component must be enabled for the unit to move.
	/// Paths are straight lines: no obstacle avoidance.
	/// </summary>
	public class SteerableUnitComponent : MonoBehaviour
	{
		/// <summary>
		/// Degrees per second turned in the last frame.
		/// </summary>
		public float _currentAngularSpeed;

		/// <summary>
		/// Set in Awake; null before.
		/// </summary>
		public IUnitFacade _unit;

		/// <summary>
		/// Speed used when the object has no HumanoidSpeedComponent.
		/// </summary>
		public float defaultSpeed = 2f;

		float currentSpeed;
		SteerForPathComponent path;
		HumanoidSpeedComponent speeds;

		void Awake()
		{
			_unit = new UnitFacade(gameObject);
		}

		/// <summary>
		/// Drops the current path and halts the unit.
		/// </summary>
		public void Stop()
		{
			SteerForPathComponent pathComponent = FindPath();
			if(pathComponent != null)
			{
				pathComponent.Stop();
			}
			StopMovement();
		}

		/// <summary>
		/// Zeroes the current speed and turn rate; a path that is still set resumes next frame.
		/// </summary>
		public void StopMovement()
		{
			currentSpeed = 0f;
			_currentAngularSpeed = 0f;
		}

		SteerForPathComponent FindPath()
		{
			if(path == null)
			{
				path = GetComponent<SteerForPathComponent>();
			}
			return path;
		}

		float PreferredSpeed()
		{
			if(speeds == null)
			{
				speeds = GetComponent<HumanoidSpeedComponent>();
			}
			return speeds != null ? speeds.preferredSpeed : defaultSpeed;
		}

		void Update()
		{
			SteerForPathComponent pathComponent = FindPath();
			if(pathComponent == null || !pathComponent.enabled || !pathComponent.hasWaypoint)
			{
				currentSpeed = 0f;
				_currentAngularSpeed = 0f;
				return;
			}

			float deltaTime = Time.deltaTime;
			if(deltaTime <= 0f)
			{
				return;
			}

			currentSpeed = PreferredSpeed();
			Vector3 position = transform.position;
			Vector3 target = pathComponent.currentWaypoint;
			Vector3 toTarget = target - position;
			float distance = toTarget.magnitude;
			float step = currentSpeed * deltaTime;

			Face(toTarget, deltaTime);

			if(step >= distance)
			{
				transform.position = target;
				pathComponent.OnWaypointReached(gameObject);
			}
			else
			{
				transform.position = position + toTarget * (step / distance);
				pathComponent.UpdateRemainingDistance(transform.position);
			}
		}

		void Face(Vector3 direction, float deltaTime)
		{
			direction.y = 0f;
			if(direction.x == 0f && direction.z == 0f)
			{
				_currentAngularSpeed = 0f;
				return;
			}
			float angle = Vector3.Angle(transform.forward, direction);
			transform.rotation = Quaternion.LookRotation(direction);
			_currentAngularSpeed = angle / deltaTime;
		}
	}

	/// <summary>
	/// Holds the unit's waypoints. MoveTo replaces them (or appends when append is true);
	/// _remainingTotalDistance is the distance left along them, 0 when there is no path. Reaching a
	/// waypoint posts WaypointReached, reaching the last one posts DestinationReached.
	/// </summary>
	public class SteerForPathComponent : MonoBehaviour
	{
		/// <summary>
		/// The distance from the destination at which a unit starts to brake.
		/// </summary>
		public float slowingDistance = 1.5f;

		public float _remainingTotalDistance;

		readonly List<Vector3> waypoints = new List<Vector3>();

		internal bool hasWaypoint
		{
			get { return waypoints.Count > 0; }
		}

		internal Vector3 currentWaypoint
		{
			get { return waypoints[0]; }
		}

		public void MoveTo(Vector3 position, bool append)
		{
			if(!append)
			{
				waypoints.Clear();
			}
			waypoints.Add(position);
			UpdateRemainingDistance(transform.position);
		}

		public void Stop()
		{
			waypoints.Clear();
			_remainingTotalDistance = 0f;
		}

		internal void UpdateRemainingDistance(Vector3 from)
		{
			float total = 0f;
			Vector3 previous = from;
			for(int i = 0; i < waypoints.Count; i++)
			{
				total += Vector3.Distance(previous, waypoints[i]);
				previous = waypoints[i];
			}
			_remainingTotalDistance = total;
		}

		/// <summary>
		/// The path is brought up to date before the message goes out, so a handler may give the
		/// unit a new destination at once.
		/// </summary>
		internal void OnWaypointReached(GameObject unit)
		{
			waypoints.RemoveAt(0);
			UpdateRemainingDistance(transform.position);
			UnitNavigationEventMessage message = new UnitNavigationEventMessage(unit);
			message.eventCode = waypoints.Count > 0 ? UnitNavigationEventMessage.Event.WaypointReached : UnitNavigationEventMessage.Event.DestinationReached;
			GameServices.messageBus.Post(message);
		}
	}

	/// <summary>
	/// Walk() and Run() choose the unit's speed from walkSpeed or runSpeed as they are at the time
	/// of the call; change the speed, then call again to apply it. Until either is called the unit
	/// walks.
	/// </summary>
	public class HumanoidSpeedComponent : MonoBehaviour
	{
		public float walkSpeed = 2f;
		public float runSpeed = 6f;

		bool chosen;
		float chosenSpeed;

		internal float preferredSpeed
		{
			get { return chosen ? chosenSpeed : walkSpeed; }
		}

		public void Walk()
		{
			chosen = true;
			chosenSpeed = walkSpeed;
		}

		public void Run()
		{
			chosen = true;
			chosenSpeed = runSpeed;
		}
	}
}
