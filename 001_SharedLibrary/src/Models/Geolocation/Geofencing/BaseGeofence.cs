using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
	/// <summary>
	/// A base geofence.
	/// </summary>
	public abstract class BaseGeofence : IGeofence
	{
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid { get; protected set; } = false;

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; protected set; } = $"Geofence{DateTime.Now.ToString()}";

		/// <summary>
		/// Gets the type of the last position status.
		/// </summary>
		/// <value>The type of the last position status.</value>
		public GeofenceBoundaryStatusType LastPositionStatus { get; protected set; } = GeofenceBoundaryStatusType.Unknown;

		/// <summary>
		/// Gets the type of the waiting for transition.
		/// </summary>
		/// <value>The type of the waiting for transition.</value>
		public GeofenceTransitionType WaitingForTransitionType { get; protected set; } = GeofenceTransitionType.WaitingForEntry;

		/// <summary>
		/// Gets or sets the activity status.
		/// </summary>
		/// <value>The activity status.</value>
		public GeofenceActivityStatusType ActivityStatus { get; set; } = GeofenceActivityStatusType.NotStarted;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:QuameFen.Shared.Core.Models.Geolocation.Geofencing.BaseGeofence"/> class.
		/// </summary>
		public BaseGeofence()
		{
			Logger.Trace("[BaseGeofence:BaseGeofence]");
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks the position.
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="oPosition">O position.</param>
		public virtual async Task<GeofenceActivityStatusType> CheckPosition(IGeolocationPosition oPosition)
		{
			GeofenceActivityStatusType eResult = ActivityStatus;

			Logger.Trace("[BaseGeofence:CheckPosition]");

			if (oPosition != null)
			{
				GeofenceBoundaryStatusType eBoundaryStatus = await CheckBoundary(oPosition);

				Logger.Trace("[BaseGeofence:CheckPosition] eBoundaryStatus=" + eBoundaryStatus.ToString());

				if (eBoundaryStatus == GeofenceBoundaryStatusType.Inside)
				{
					if (WaitingForTransitionType == GeofenceTransitionType.WaitingForEntry)
					{
						Logger.Trace("[BaseGeofence:CheckPosition] Entered");
						_ = await NotifyEntered(oPosition);
					}

					Logger.Trace("[BaseGeofence:CheckPosition] Inside");
					_ = await NotifyInside(oPosition);
				}
				else if (eBoundaryStatus == GeofenceBoundaryStatusType.Outside)
				{
					if (WaitingForTransitionType == GeofenceTransitionType.WaitingForExit)
					{
						Logger.Trace("[BaseGeofence:CheckPosition] Exited");
						_ = await NotifyExited(oPosition);
					}

					Logger.Trace("[BaseGeofence:CheckPosition] Outside");
					_ = await NotifyOutside(oPosition);
				}
			}

			if (WaitingForTransitionType == GeofenceTransitionType.Complete)
			{
				_ = await NotifyComplete(oPosition);
				ActivityStatus = GeofenceActivityStatusType.Complete;
				eResult = ActivityStatus;
			}

			Logger.Trace("[BaseGeofence:CheckPosition] eResult=" + eResult.ToString());

			return eResult;
		}

		#endregion

		#region Notifications

		/// <summary>
		/// Checks the boundary.
		/// </summary>
		/// <returns>The boundary.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<GeofenceBoundaryStatusType> CheckBoundary(IGeolocationPosition oPosition)
		{
			return GeofenceBoundaryStatusType.Unknown;
		}

		/// <summary>
		/// Notifies the entered.
		/// </summary>
		/// <returns>The entered.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<bool> NotifyEntered(IGeolocationPosition oPosition)
		{
			return false;
		}

		/// <summary>
		/// Notifies the inside.
		/// </summary>
		/// <returns>The inside.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<bool> NotifyInside(IGeolocationPosition oPosition)
		{
			return false;
		}

		/// <summary>
		/// Notifies the exited.
		/// </summary>
		/// <returns>The exited.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<bool> NotifyExited(IGeolocationPosition oPosition)
		{
			return false;
		}

		/// <summary>
		/// Notifies the outside.
		/// </summary>
		/// <returns>The outside.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<bool> NotifyOutside(IGeolocationPosition oPosition)
		{
			return false;
		}

		/// <summary>
		/// Notifies the complete.
		/// </summary>
		/// <returns>The complete.</returns>
		/// <param name="oPosition">O position.</param>
		protected virtual async Task<bool> NotifyComplete(IGeolocationPosition oPosition)
		{
			return false;
		}

		#endregion
	}
}
