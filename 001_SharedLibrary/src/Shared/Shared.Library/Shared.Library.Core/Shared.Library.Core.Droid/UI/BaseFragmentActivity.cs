/*
 * Gives Android fragment activities a shared base that maps platform lifecycle callbacks onto
 * overridable Uf screen hooks. OnCreate sets navigation defaults, the event limiter and the view
 * coordinator before UfInitializeScreen runs. OnResume awaits UfPopulateScreen and, when
 * ShouldCheckPermissions is set, requests location and then storage access. Back presses are
 * throttled, then routed to NavigateUp, which either just finishes or relaunches the static
 * HomeActivity with ClearTop and an exit flag that OnCreate reads back. Fragments register their
 * IDs so UfRefreshScreen can repopulate the activity and then each registered BaseFragment in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;

using BririDex.Shared.Core.UI.EventLimiter;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content.Res;
using Android.Views;
using Android.Views.InputMethods;
using Android.Net;

using BririDex.Shared.Core.UI.UnifiedFramework;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BririDex.Shared.Droid.UI
{
	/// <summary>
	/// Abstract, so it is never launched itself; subclasses supply screen content through the Uf
	/// hooks and the menu, keyboard and utility overrides, while HomeActivity and
	/// c_bApplicationInitialized are static and shared by every activity instance.
	/// </summary>
	[Activity(Label = "BaseFragmentActivity")]
	public abstract class BaseFragmentActivity : FragmentActivity,
		IUnifiedFrameworkScreen
	{
		// Constants
		protected const String IntentFlagExitApplication = "ExitApp";
		/// <summary>
		/// Sentinel that ShowActionBarMenu returns when no menu resource should be inflated;
		/// OnCreateOptionsMenu compares the returned ID against it.
		/// </summary>
		protected const int MENU_NONE = 0;

		// Public Static
		protected static bool c_bApplicationInitialized = false;

		// Authenticate
		protected bool ShouldCheckPermissions;

		// ----------------------------------------------
		// PROPERTIES
		// ----------------------------------------------
		// Navigate Up Configuration
		protected NavigateUpTypeEnum NavigateUpType { get; set; }

		// UI Navigation Control
		public bool BackButtonEnabled { get; set; }

		// ----------------------------------------------
		// HELPER CLASSES
		// ----------------------------------------------
		// View Coordination
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		// Events Related
		protected EventLimiter m_oEventLimiter = new EventLimiter();
		/// <summary>
		/// Identity key under which m_oEventLimiter tracks hardware back presses; OnCreate and
		/// OnBackPressed both pass this same instance.
		/// </summary>
		protected object m_oBackHardwareButton = new object();

		// Static
		protected static Type HomeActivity { get; set; }

		// Subordinate Fragments
		protected List<int> ChildFragmentIDs { get; set; }

		// ----------------------------------------------
		// EVENT HANDLERS
		// ----------------------------------------------
		protected override void OnCreate(Bundle oBundle)
		{
			// ------------------------------------------
			// KILL ACTIVITY ON CREATE INSTEAD OF RESUME
			// ------------------------------------------
			if (Application is App.BaseApplication)
			{
				// When the BaseApplication has not flagged its root activity as initialized and
				// this instance is not the root of its task, the activity is finished here; Finish
				// only schedules the close, so the rest of OnCreate still runs.
				if (!((App.BaseApplication)Application).IsRootActivityInitialized)
				{
					if (!this.IsTaskRoot)
					{
						Logger.Trace("[BaseFragmentActivity:OnCreate] KILLING THE ACTIVITY");
						Finish();
					}
				}
			}

			base.OnCreate(oBundle);
			// Xamarin.Essentials is given the activity and bundle here, before CheckPermission
			// uses its MainThread helper and before permission results are forwarded to it.
			Xamarin.Essentials.Platform.Init(this, oBundle);

			Logger.Trace("[BaseFragmentActivity:OnCreate] " +
				"Type=" + this.GetType().FullName);

			// -----------------------------------------
			// GET INTENT PARAMETERS
			// -----------------------------------------
			bool bExitApplication = Intent.GetBooleanExtra(IntentFlagExitApplication, false);
			// NavigateUp(Exit) sets this extra on the intent that starts HomeActivity, so the
			// activity created from that intent sees true here and finishes itself.
			if (bExitApplication)
			{
				Logger.Trace("[BaseFragmentActivity:OnCreate] EXITING THE APPLICATION");
				Finish();
			}

			// Create Supporting Components
			NavigateUpType = NavigateUpTypeEnum.Normal;
			BackButtonEnabled = true;
			// Starts empty on every creation; RegisterFragmentForRefresh fills it and
			// RefreshFragments walks it.
			ChildFragmentIDs = new List<int>();

			// Initialize the EventLimiter
			m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton);

			// !!!
			// HomeActivity must be set in the subclass as soon as the first
			// activity is ready to be launched.

			m_oViewCoordinator.PlatformNavigation = new
				ViewCoordination.AndroidNavigation { Activity = this };

			// -----------------------------------------
			// SCREEN INITIALIZATION
			// -----------------------------------------
			UfInitializeScreen(oBundle);

			Logger.Trace("[BaseFragmentActivity:OnCreate] Complete");
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			Logger.Trace("[BaseFragmentActivity:OnRequestPermissionsResult]");

			// Both permission libraries are handed the result so the pending
			// RequestPermissionsAsync call in CheckPermission can complete with the user's answer.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		/// <summary>
		/// The framework does not wait on the awaits below: OnResume returns at the first
		/// incomplete await, and the remaining steps continue later on the UI context.
		/// </summary>
		protected override async void OnResume()
		{
			base.OnResume();
			Logger.Trace("[BaseFragmentActivity:OnResume] " +
				"Type=" + this.GetType().FullName);

			// -----------------------------------------
			// SCREEN POPULATION
			// -----------------------------------------
			await UfPopulateScreen();


			// Runs after population, and the location request is awaited to completion before the
			// storage request starts, so the two prompts appear one after the other.
			if (ShouldCheckPermissions)
			{
                await CheckLocationPermissions();
				await CheckStoragePermissions();
			}
		}

		protected override void OnPause()
		{
			base.OnPause();
			Logger.Trace("[BaseFragmentActivity:OnPause] " +
				"Type=" + this.GetType().FullName);

			UfPauseScreen();
		}

		protected override void OnStop()
		{
			base.OnStop();
			Logger.Trace("[BaseFragmentActivity:OnStop] " +
				"Type=" + this.GetType().FullName);
		}

		protected override void OnDestroy()
		{
			// The subclass cleanup hook runs before base.OnDestroy, the reverse of the other
			// lifecycle handlers, which call base first.
			UfCleanupScreen();

			base.OnDestroy();
			Logger.Trace("[BaseFragmentActivity:OnDestroy] " +
				"Type=" + this.GetType().FullName);
		}

		public override void OnBackPressed()
		{
			// ----------------------------------
			// EVENT LIMITER TO PREVENT DOUBLE FIRES
			// ----------------------------------
			if (!m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton))
			{
				// Reached only when the limiter reports the press is not too soon; a second press
				// inside the limiter's window goes to the else branch and is dropped.
				if (BackButtonEnabled)
				{
					Logger.Trace("[BaseFragmentActivity:OnBackPressed] " +
						"NavigateUpType=" + NavigateUpType);
					NavigateUp(NavigateUpType);
				}
				else
				{
					Logger.Trace("[BaseFragmentActivity:OnBackPressed] " +
						"DISABLED");
				}
			}
			else
			{
				// Do not invoke swipe again, record the click but ignore the event
				Logger.Trace("[BaseFragmentActivity:OnBackPressed] Event too soon");
			}
		}

        // -------------------------------------------
        // CHECK PERMISSIONS
        // -------------------------------------------
        public async Task<bool> CheckCameraPermissions()
        {
            // Camera is never requested automatically; callers invoke this themselves, unlike
            // location and storage, which OnResume checks when ShouldCheckPermissions is set.
            return await CheckPermission(Permission.Camera);
        }
		public async Task<bool> CheckLocationPermissions()
		{
			return await CheckPermission(Permission.Location);
		}

        public async Task<bool> CheckStoragePermissions()
        {
            return await CheckPermission(Permission.Storage);
        }

        /// <summary>
        /// Reads the current status; if it is not granted, logs whether a rationale is advised
        /// (nothing is shown), requests the permission and takes the returned status for it.
        /// Returns true only when the final status is Granted. Plugin exceptions are logged and
        /// yield false, while a call made off the main thread throws instead of returning.
        /// </summary>
        protected async Task<bool> CheckPermission(Permission permission)
		{
			bool success = false;
			Logger.Trace($"[BaseFragmentActivity:CheckPermission] permission={permission}");
			if (Xamarin.Essentials.MainThread.IsMainThread)
			{
				Logger.Trace($"[BaseFragmentActivity:CheckPermission] On MainThread");
				try
				{
					var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
					if (status != PermissionStatus.Granted)
					{
						Logger.Trace($"[BaseFragmentActivity:CheckPermission] Not Granted");
						if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(permission))
						{
							Logger.Trace($"[BaseFragmentActivity:CheckPermission] Rationale");
						}

						Logger.Trace($"[BaseFragmentActivity:CheckPermission] Request Permisson");
						var dicResults = await CrossPermissions.Current.RequestPermissionsAsync(permission);
						Logger.Trace($"[BaseFragmentActivity:CheckPermission] results={dicResults}");
						// If the result dictionary has no entry for this permission, the earlier
						// non-granted status stays and the method returns false.
						if (dicResults.ContainsKey(permission))
						{
							status = dicResults[permission];
						}
					}

					if (status == PermissionStatus.Granted)
					{
						Logger.Trace($"[BaseFragmentActivity:CheckPermission] Granted");
						success = true;
					}
				}
				catch (Exception oException)
				{
					Logger.Trace("[BaseFragmentActivity:CheckPermission] EXCEPTION E=" + oException);
				}
			}
			else
			{
				Logger.Trace("[BaseFragmentActivity:CheckPermission] ERROR - NOT ON MAIN THREAD");
				throw new Exception("[BaseFragmentActivity:CheckPermission] ERROR - NOT ON MAIN THREAD");
			}
			Logger.Trace($"[BaseFragmentActivity:CheckPermission] success={success}");
			return success;
		}

		// -----------------------------------------------
		// Action Bar
		// -----------------------------------------------
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Subclasses return a menu resource ID from ShowActionBarMenu; MENU_NONE (0) skips
			// inflation, but the base class still builds the menu.
			int iShowActionBarMenu = this.ShowActionBarMenu();
			if (iShowActionBarMenu != BaseFragmentActivity.MENU_NONE)
			{
				this.MenuInflater.Inflate(iShowActionBarMenu, menu);
			}
			return base.OnCreateOptionsMenu(menu);
		}

		protected virtual int ShowActionBarMenu()
		{
			return BaseFragmentActivity.MENU_NONE;
		}

		/// <summary>
		/// Return true to mark the item as handled; false lets OnOptionsItemSelected pass it on to
		/// the base implementation.
		/// </summary>
		protected virtual bool HandleActionBarMenu(int iItemId)
		{
			return false;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			bool bReturn = false;

			// -------------------------------
			// HANDLE ACTION BAR EVENTS
			// -------------------------------
			bReturn = HandleActionBarMenu(item.ItemId);
			if (!bReturn)
			{
				bReturn = base.OnOptionsItemSelected(item);
			}

			return bReturn;
		}

		// ----------------------------------------------
		// LIFECYCLE HANDLERS
		// ----------------------------------------------
		public virtual void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[BaseFragmentActivity:UfInitializeScreen]");
		}

		public virtual async Task UfPopulateScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfPopulateScreen]");
			await Task.CompletedTask;
		}

		public virtual void UfPauseScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfPauseScreen]");
		}

		public virtual void UfCleanupScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfCleanupScreen]");
		}

		public virtual async Task UfRefreshScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfRefreshScreen]");

			// The activity is repopulated first and the registered fragments only after that
			// completes.
			await UfPopulateScreen();

			// -------------------------------------
			// Refresh the Fragments
			// -------------------------------------
			await RefreshFragments();
		}

		// ----------------------------------------------
		// FRAGMENT REFRESH
		// ----------------------------------------------
		public bool RegisterFragmentForRefresh(BaseFragment oFragment)
		{
			bool bReturn = false;

			if (oFragment != null)
			{
				// A null fragment registers nothing and returns false.
				bReturn = RegisterFragmentForRefresh(oFragment.Id);
			}
			return bReturn;
		}

		/// <summary>
		/// Returns false for an ID that is already registered, so a fragment is refreshed at most
		/// once per pass; it also returns false while ChildFragmentIDs is null, which is the case
		/// before OnCreate has run.
		/// </summary>
		public bool RegisterFragmentForRefresh(int iFragmentID)
		{
			bool bSuccess = false;

			if (ChildFragmentIDs != null)
			{
				if (!ChildFragmentIDs.Contains(iFragmentID))
				{
					ChildFragmentIDs.Add(iFragmentID);
					bSuccess = true;
				}
			}
			Logger.Trace("[BaseFragmentActivity:RegisterFragmentForRefresh] " +
				"iFragmentID=" + iFragmentID);
			Logger.Trace("[BaseFragmentActivity:RegisterFragmentForRefresh] " +
				"bSuccess=" + bSuccess);
			return bSuccess;
		}

		public bool UnregisterFragmentForRefresh(BaseFragment oFragment)
		{
			bool bReturn = false;

			if (oFragment != null)
			{
				bReturn = UnregisterFragmentForRefresh(oFragment.Id);
			}
			return bReturn;
		}

		/// <summary>
		/// Returns false when the ID was never registered or when ChildFragmentIDs is null.
		/// </summary>
		public bool UnregisterFragmentForRefresh(int iFragmentID)
		{
			bool bSuccess = false;

			if (ChildFragmentIDs != null)
			{
				if (ChildFragmentIDs.Contains(iFragmentID))
				{
					bSuccess = ChildFragmentIDs.Remove(iFragmentID);
				}
			}
			Logger.Trace("[BaseFragmentActivity:UnregisterFragmentForRefresh] " +
				"iFragmentID=" + iFragmentID);
			Logger.Trace("[BaseFragmentActivity:UnregisterFragmentForRefresh] " +
				"bSuccess=" + bSuccess);
			return bSuccess;
		}

		protected virtual async Task<bool> RefreshFragments()
		{
			return await RefreshFragments(this.ChildFragmentIDs);
		}

		/// <summary>
		/// Each ID is looked up in SupportFragmentManager, and IDs that resolve to nothing or to a
		/// non-BaseFragment are skipped. Example: with three registered IDs and one fragment
		/// already removed, iExpectedCount is 3, iActualCount is 2, and bSuccess is logged as
		/// false.
		/// </summary>
		protected virtual async Task<bool> RefreshFragments(List<int> oFragmentIDs)
		{
			bool bSuccess = false;
			int iExpectedCount = 0;
			int iActualCount = 0;

			Logger.Trace("[BaseFragmentActivity:RefreshFragments]");

			if (oFragmentIDs != null)
			{
				// --------------------------
				// REFRESH EACH CHILD FRAGMENT
				// --------------------------
				iExpectedCount = oFragmentIDs.Count;
				foreach (int iFragmentId in oFragmentIDs)
				{
					Android.Support.V4.App.Fragment oFragment = SupportFragmentManager.FindFragmentById(iFragmentId);
					if ((oFragment != null) &&
						(oFragment is BaseFragment))
					{
						Logger.Trace("[BaseFragmentActivity:RefreshFragments] " +
							"Refresh iFragmentId=" + iFragmentId);
						// Fragments are populated one after another, each awaited before the next
						// lookup.
						await((BaseFragment)oFragment).UfPopulateForm();

						iActualCount++;
					}
				}
			}

			// --------------------------
			// VERIFY COUNT
			// --------------------------
			Logger.Trace("[BaseFragmentActivity:RefreshFragments] " +
				"iExpectedCount=" + iExpectedCount);
			Logger.Trace("[BaseFragmentActivity:RefreshFragments] " +
				"iActualCount=" + iActualCount);
			bSuccess = iExpectedCount == iActualCount;
			Logger.Trace("[BaseFragmentActivity:RefreshFragments] " +
				"bSuccess=" + bSuccess);

			return true;
		}

		// ----------------------------------------------
		// EVENTS
		// ----------------------------------------------
		protected void HandleEditorAction(Object sender, TextView.EditorActionEventArgs e)
		{
			Logger.Trace("[BaseFragmentActivity:HandleEditorAction] e.ActionId=" + e.ActionId);
			// Marked unhandled, so the platform's default processing of the editor action still
			// applies.
			e.Handled = false;

			// Only the Go action hides the keyboard and calls KeyboardGo; other actions, such as
			// Done or Next, are just logged.
			if (e.ActionId == Android.Views.InputMethods.ImeAction.Go)
			{
				Logger.Trace("[BaseFragmentActivity:HandleEditorAction] Send!");

				// -----------------------------------------
				// HIDE THE KEYBOARD
				// -----------------------------------------
				EditText oView = sender as EditText;
				var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
				// Flags 0 hides the soft keyboard unconditionally, using the window token of the
				// editor that raised the action.
				imm.HideSoftInputFromWindow(oView.WindowToken, 0);

				// -----------------------------------------
				// INVOKE SUBCLASS HANDLER FOR [GO]
				// -----------------------------------------
				// Invoke subclass from hear
				// since this method is common
				KeyboardGo(oView);
			}
		}

		/// <summary>
		/// Override to act on the keyboard Go key; it receives the EditText that raised the action.
		/// </summary>
		protected virtual void KeyboardGo(View oView)
		{
			Logger.Trace("[BaseFragmentActivity:KeyboardGo]");
		}

		// ----------------------------------------------
		// NAVIGATION
		// ----------------------------------------------
		protected void NavigateDown(Type oActivityType)
		{
			NavigateDown(oActivityType, null);
		}

		/// <summary>
		/// Every launch uses request code 0, and the optional parcelable travels under the
		/// "parameter" extra key.
		/// </summary>
		private void NavigateDown(Type oActivityType, IParcelable oParameter)
		{
			var intent = new Intent(this, oActivityType);
			if (oParameter != null)
			{
				intent.PutExtra("parameter", oParameter);
			}

			StartActivityForResult(intent, 0);
		}

		public void NavigateExit()
		{
			NavigateUp(NavigateUpTypeEnum.Exit);
		}

		public void NavigateUp()
		{
			NavigateUp(NavigateUpTypeEnum.Normal);
		}

		public void NavigateUp(NavigateUpTypeEnum eNavigateUpType)
		{
			Logger.Trace("[BaseFragmentActivity:NavigateUp] " +
				"eNavigateUpType=" + eNavigateUpType);

			// Normal has no case and only finishes. Home and Exit both start HomeActivity; the
			// extra is true only for Exit, which makes HomeActivity close itself in OnCreate.
			switch (eNavigateUpType)
			{
				case NavigateUpTypeEnum.Home:
				case NavigateUpTypeEnum.Exit:
					// ClearTop removes the activities above an existing HomeActivity instance in
					// the task, so the home screen ends up on top.
					Intent oHomeIntent = new Intent(this.ApplicationContext, HomeActivity);
					oHomeIntent.AddFlags(ActivityFlags.ClearTop);
					oHomeIntent.PutExtra(IntentFlagExitApplication,
						eNavigateUpType == NavigateUpTypeEnum.Exit);
					StartActivity(oHomeIntent);
					break;
			}
			// No matter what, close the current activity
			Finish();
		}

		// ----------------------------------------------
		// DIALOGS
		// ----------------------------------------------
		protected void ShowErrorAlert(string sErrorMessage, string sErrorCode)
		{
			string sTitle = "Error";

			// Example: message "Timeout" with a null code produces "Message: Timeout", a blank
			// line, then "Id:Unknown".
			StringBuilder oMessage = new StringBuilder("Message: ");
			if (sErrorMessage != null)
			{
				oMessage.Append(sErrorMessage);
			}
			else
			{
				oMessage.Append("Unknown");
			}
			oMessage.Append("\n\n");
			oMessage.Append("Id:");
			if (sErrorCode != null)
			{
				oMessage.Append(sErrorCode);
			}
			else
			{
				oMessage.Append("Unknown");
			}
			ShowAlert(sTitle, oMessage.ToString());
		}

		protected void ShowAlert(string sTitle, string sMessage)
		{
			// The dialog cannot be cancelled, so the user must press OK, whose delegate does
			// nothing beyond the dialog's own dismissal.
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			builder.SetTitle(sTitle)
				.SetMessage(sMessage)
				.SetCancelable(false)
				.SetPositiveButton("OK", delegate { return; });
			var dialog = builder.Create();
			dialog.Show();
		}

		/// <summary>
		/// Each view helper below calls this, so every call builds a new BaseUiUtilities unless a
		/// subclass overrides it.
		/// </summary>
		protected virtual BaseUiUtilities GetUtilities()
		{
			return new BaseUiUtilities();
		}

		// ----------------------------------------------
		// VIEW UTILITIES
		// ----------------------------------------------
		protected string GetTextViewValue(int iResourceID, string sDefault)
		{
			// Android.Resource.Id.Content is the frame that holds the layout set with
			// SetContentView, and its first child is taken as the content root, so these helpers
			// depend on a layout having been set.
			ViewGroup oMainLayout = (ViewGroup)FindViewById(Android.Resource.Id.Content);
			View oContentView = oMainLayout.GetChildAt(0);
			return GetUtilities().GetTextViewValue(oContentView, iResourceID, sDefault);
		}

		protected bool SetTextViewValue(int iResourceID, string sValue, bool bCursorAtEnd = false)
		{
			ViewGroup oMainLayout = (ViewGroup)FindViewById(Android.Resource.Id.Content);
			View oContentView = oMainLayout.GetChildAt(0);
			return GetUtilities().SetTextViewValue(oContentView, iResourceID, sValue, bCursorAtEnd);
		}

		protected int ClearEditTextValues(ViewGroup oRootView)
		{
			return GetUtilities().ClearEditTextValues(oRootView);
		}

		public bool SetEditTextCursorPosition(int iResourceID, bool bCursorAtEnd = false)
		{
			ViewGroup oMainLayout = (ViewGroup)FindViewById(Android.Resource.Id.Content);
			View oContentView = oMainLayout.GetChildAt(0);
			return GetUtilities().SetEditTextCursorPosition(oContentView,
				iResourceID, bCursorAtEnd);
		}

		public bool SetFocus(int iResourceID)
		{
			ViewGroup oMainLayout = (ViewGroup)FindViewById(Android.Resource.Id.Content);
			View oContentView = oMainLayout.GetChildAt(0);
			return GetUtilities().SetFocus(oContentView, iResourceID);
		}

		protected bool HideKeyboard()
		{
			return GetUtilities().HideKeyboard(this);
		}

		// ----------------------------------------------
		// ENUMS
		// ----------------------------------------------
		public enum NavigateUpTypeEnum
		{
			/// <summary>
			/// Normal only finishes the current activity; Home returns to HomeActivity; Exit
			/// returns to HomeActivity, which then finishes itself.
			/// </summary>
			Normal = 0,
			Home = 1,
			Exit = 2,
		}
	}
}
