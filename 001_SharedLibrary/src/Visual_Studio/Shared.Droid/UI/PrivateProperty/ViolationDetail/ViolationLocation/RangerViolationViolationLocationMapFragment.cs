/*
 * Shows a violation's location on a Google Map inside an Android fragment. Initialization finds a
 * child map fragment and requests the map asynchronously. When the map is ready it is stored, and
 * population is queued on a thread-pool thread, which loads the violation and passes it to
 * UpdateMap. UpdateMap moves onto the UI thread, clears the map and builds a fresh cluster
 * manager. It adds one cluster item per violation with usable coordinates, wires the click and
 * info-window listeners, and positions the camera. The nested adapter builds info-window contents
 * from the item held in Selected of the static click listener, so UpdateMap must have run before
 * any info window is drawn.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using Com.Google.Maps.Android.Clustering;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.Geolocation;
using QuameFen.Shared.Droid.UI.Common.Map;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationLocation
{
	public class RangerViolationLocationMapFragment : BaseFragment, IOnMapReadyCallback
	{
		protected GoogleMap GoogleMap { get; set; }

		protected ClusterManager ClusterManager { get; set; }

		/// <summary>
		/// Static, so it is shared by every instance and read by ViolationInfoWindowAdapter; each
		/// UpdateMap call replaces it, so the most recently updated fragment's listener wins.
		/// </summary>
		public static BaseClusterItemClickListener<Violation> ClusterItemClickListener { get; set; }

		public RangerViolationLocationMapFragment() : base()
		{
			Logger.Trace("[RangerViolationLocationMapFragment:PropertyMapFragment]");
		}

		// Our Functions
		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerViolationLocationMapFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationlocation_map_fragment, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerViolationLocationMapFragment:UfInitializeForm]");

			// Get the map async
			var oMapFragment = (SupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.properties_map_fragment_map);
			// If the map child fragment is missing, GetMapAsync is never called, GoogleMap stays
			// null and UfPopulateForm never loads anything.
			if (oMapFragment != null)
			{
				oMapFragment.GetMapAsync(this);
			}
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerViolationLocationMapFragment:UfPopulateForm]");
			// Does nothing until OnMapReady has stored the map; OnMapReady then calls this method
			// itself.
			if (GoogleMap != null)
			{
				// Get the violation
				ViolationModel oViolationModel = new ViolationModel();
				Violation oViolation = await oViolationModel.GetViolation();

				// Update the map using this violation
				await UpdateMap(new List<Violation>() { oViolation });
			}
		}

		#region IOnMapReadyCallback Members

		void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
		{
			Logger.Trace("[RangerViolationLocationMapFragment:IOnMapReadyCallback.OnMapReady]");

			this.GoogleMap = googleMap;

			// Population runs on a thread-pool thread so the violation load stays off the UI
			// thread; UpdateMap later switches back to the UI thread for the map calls.
			ThreadPool.QueueUserWorkItem(async (object cb) =>
			{
				await this.UfPopulateForm();
			});
		}

		#endregion

		protected async Task UpdateMap(List<Violation> oViolations)
		{
			Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap]");

			var oActivity = Activity;
			// Activity is null when the fragment is detached; the update is dropped because there
			// is no UI thread or context to draw with.
			if (oActivity == null)
			{
				return;
			}

			oActivity.RunOnUiThread(() =>
			{
				if (GoogleMap != null)
				{
					// Just Update the map
					Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap] Update the map");

					// Clearing first and creating a new ClusterManager below means repeated
					// updates replace the markers instead of adding duplicates.
					GoogleMap.Clear();
					GoogleMap.MyLocationEnabled = true;
					GoogleMap.UiSettings.MapToolbarEnabled = true;
					GoogleMap.UiSettings.ZoomControlsEnabled = true;
					LatLng oInitialLatLng = null;

					// Our cluster manager
					this.ClusterManager = new ClusterManager(oActivity, GoogleMap);
					// The cluster manager must receive camera changes to recluster as the zoom
					// changes, and marker clicks to dispatch them to its item listeners.
					GoogleMap.SetOnCameraChangeListener(this.ClusterManager);
					GoogleMap.SetOnMarkerClickListener(this.ClusterManager);

					// Add data
					if (oViolations != null)
					{
						foreach (Violation oViolation in oViolations)
						{
							if (oViolation != null)
							{
								// Determine lat/lon
								double? lLatitude = DegreesConverter.FromOTALatitude(oViolation.Latitude);
								double? lLongitude = DegreesConverter.FromOTALongitude(oViolation.Longitude);

								// A violation whose latitude or longitude converts to null is
								// logged and skipped rather than placed at a made-up position.
								if ((lLatitude != null) & (lLongitude != null))
								{
									// What we're really doing here is drawing/clustering markers on the map
									BaseClusterItem<Violation> oClusterItem = new BaseClusterItem<Violation>(oViolation, (double)lLatitude, (double)lLongitude);

                                    // The camera targets the first mappable violation. For
                                    // example, if the first item lacks coordinates and the second
                                    // has them, the camera centres on the second.
                                    if (oInitialLatLng == null)
                                    {
                                        oInitialLatLng = oClusterItem.Position;
                                    }

									// Add our item
									ClusterManager.AddItem(oClusterItem);
									Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap] oClusterItem=" + oClusterItem);
								}
								else
								{
									Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap] WARNING - CANNOT MAP VIOLATION.  oViolation=" + oViolation);
								}
							}
						}
					}

					// Routing the info-window adapter and clicks through the cluster manager's
					// MarkerManager lets each marker collection use its own adapter, such as the
					// ViolationInfoWindowAdapter set on MarkerCollection below.
					GoogleMap.SetInfoWindowAdapter(ClusterManager.MarkerManager);
					GoogleMap.SetOnInfoWindowClickListener(ClusterManager);
					ClusterManager.SetOnClusterItemInfoWindowClickListener(new BaseClusterItemInfoWindowClickListener<Violation>
					{
						InfoWindowClicked = async (BaseClusterItem<Violation> oBaseClusterItem) =>
						{
							Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap:InfoWindowClicked] oBaseClusterItem=" + StringUtilities.ForceString(oBaseClusterItem));

							if (oBaseClusterItem != null)
							{
								Violation oViolation = oBaseClusterItem.Item;
							}
						}
					});

					// Cluster Item Click Listener
					ClusterItemClickListener = new BaseClusterItemClickListener<Violation>();
					// Set before any marker can be clicked, so the adapter's read of Selected
					// finds the listener for this map.
					ClusterManager.SetOnClusterItemClickListener(ClusterItemClickListener);

					// Initialize cluster marker window
					ClusterManager.MarkerCollection.SetOnInfoWindowAdapter(
						new ViolationInfoWindowAdapter(oActivity, oActivity.LayoutInflater, null));

					// Determine the camera position
					var oPositionBuilder = new CameraPosition.Builder();
					if (oInitialLatLng != null)
					{
						// Violations were found - update the camera position
						oPositionBuilder.Target(oInitialLatLng);
						// A close street-level zoom on the violation's position.
						oPositionBuilder.Zoom(17);
					}
					else
					{
						// No violations were found - default to the center of the U.S.
						oPositionBuilder.Target(new LatLng(38.83, -98.58));
						// A wide world-scale zoom, since there is no violation position to focus
						// on.
						oPositionBuilder.Zoom(2);
					}

					// Update the camera
					CameraPosition oPosition = oPositionBuilder.Build();
					// Animates from the current camera rather than jumping, so a repeated update
					// pans smoothly.
					GoogleMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(oPosition));
				}
				else
				{
					Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap] MAP IS NULL!");
				}

				Logger.Trace("[RangerViolationLocationMapFragment:UpdateMap] Done");
			});
		}

		/// <summary>
		/// Supplies marker info-window contents for violations. The dictionary passed in is stored
		/// but not read by the methods here.
		/// </summary>
		public class ViolationInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
		{
			protected Context AdapterContext { get; set; }
			protected LayoutInflater LayoutInflater { get; set; }
			protected Dictionary<string, Violation> MarkerDictionary { get; set; }

			public ViolationInfoWindowAdapter(Context oContext, LayoutInflater oInflater, Dictionary<string, Violation> oMarkerDictionary)
			{
				this.AdapterContext = oContext;
				this.LayoutInflater = oInflater;
				this.MarkerDictionary = oMarkerDictionary;
			}

			#region GoogleMap.IInfoWindowAdapter Members

			/// <summary>
			/// A null frame makes the map call GetInfoContents to fill its default window.
			/// </summary>
			public View GetInfoWindow(Marker marker)
			{
				// Use the default window frame
				return null;
			}

			public View GetInfoContents(Marker marker)
			{
				// Stays null when there is no marker or no selected violation; a null return makes
				// the map show its default contents.
				View view = null;
				Violation oViolation = null;

				Logger.Trace("[RangerViolationLocationMapFragment:LotInfoWindowAdapter:GetInfoContents]");

				if (marker != null)
				{
                    // The marker argument is only checked for null. The violation comes from the
                    // static listener's last selection, so the contents always reflect the
                    // last-clicked cluster item.
                    oViolation = RangerViolationLocationMapFragment.ClusterItemClickListener.Selected.Item;
					Logger.Trace("[RangerViolationLocationMapFragment:LotInfoWindowAdapter:GetInfoContents] oLot=" + StringUtilities.ForceString(oViolation, "NULL!!"));
					if (oViolation != null)
					{
						// Create contents
						view = this.LayoutInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationlocation_map_fragment_marker, null);

						// Populate text
						TextView oTextView = view.FindViewById<TextView>(Resource.Id.properties_map_fragment_marker_title);
						if (oTextView != null)
						{
							// Each field passes or adds a fallback label so that missing vehicle
							// data still produces readable text.
							oTextView.Text = oViolation.GetFormattedVehicleDescription("No Vehicle Description");
						}
						oTextView = view.FindViewById<TextView>(Resource.Id.properties_map_fragment_marker_text1);
						if (oTextView != null)
						{
							var sLicensePlate = oViolation.GetFormattedLicensePlate("No License Plate");
							oTextView.Text = "License Plate: " + sLicensePlate;
						}
						oTextView = view.FindViewById<TextView>(Resource.Id.properties_map_fragment_marker_text2);
						if (oTextView != null)
						{
							oTextView.Text = "VIN: " + StringUtilities.ForceString(oViolation.Vin);
						}
					}
				}

				// Done
				return view;
			}

			#endregion
		}
	}
}
