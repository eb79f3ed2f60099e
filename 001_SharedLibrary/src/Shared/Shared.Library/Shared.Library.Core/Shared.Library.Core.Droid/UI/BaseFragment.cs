/*
 * Routes the Android fragment lifecycle into the unified-form hooks. OnCreateView returns the view
 * built by UfPrepareForm, OnViewCreated runs UfInitializeForm once per view, and OnResume awaits
 * UfPopulateForm. The m_bInitialized flag follows the view's life: it is set after the first
 * OnViewCreated and cleared in OnDestroyView, so a recreated view is initialized again. While a
 * view exists, the fragment is registered for refresh with a BaseFragmentActivity parent.
 * Action-bar menu behaviour and the view helpers can be overridden, and the helpers pass the work
 * to a utilities object acting on this.View.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.UI.EventLimiter;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content;
using BririDex.Shared.Core.UI.UnifiedFramework;
using Android.Support.V4.App;

namespace BririDex.Shared.Droid.UI
{
	public abstract class BaseFragment : Android.Support.V4.App.Fragment,
		IUnifiedFrameworkForm
	{
		// Constants
		protected const int MENU_NONE = 0;

		// Internal
		protected bool m_bInitialized = false;

		// ----------------------------------------------
		// HELPER CLASSES
		// ----------------------------------------------
		// Events Related
		protected BririDex.Shared.Core.UI.EventLimiter.EventLimiter EventLimiter { get; private set; }

		// ----------------------------------------------
		// EVENT HANDLERS
		// ----------------------------------------------
		public override void OnCreate(Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnCreate]");

			// -----------------------------
			// CREATE HELPER CLASSES
			// -----------------------------
			EventLimiter = new BririDex.Shared.Core.UI.EventLimiter.EventLimiter(new TimeSpan(0, 0, 0, 0, 600));

			// HasOptionsMenu is what makes the host call OnCreateOptionsMenu for this fragment, so
			// a subclass that returns false from HasActionBarMenu gets no menu callbacks at all.
			base.HasOptionsMenu = this.HasActionBarMenu();

			base.OnCreate(savedInstanceState);
		}

		/// <summary>
		/// Lifecycle overrides must return void, so this is async void. The framework regains
		/// control at the first real await inside UfPopulateForm, which means population can finish
		/// after the fragment is already resumed.
		/// </summary>
		public override async void OnResume()
		{
			Logger.Trace("[BaseFragment:OnResume]");
			base.OnResume();

			await UfPopulateForm();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnCreateView]");

			// Whatever UfPrepareForm returns becomes the fragment's view. The base version returns
			// null, and a fragment with no view never gets OnViewCreated, so UfInitializeForm
			// would never run.
			return UfPrepareForm(inflater, container, savedInstanceState);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnViewCreated]");

			base.OnViewCreated(view, savedInstanceState);

			// Only execute if it has not already been executed
			if (!m_bInitialized)
			{
				// Refresh registration happens only when the host is a BaseFragmentActivity. Other
				// hosts skip registration but still get UfInitializeForm.
				BaseFragmentActivity oParentActivity = this.Activity as BaseFragmentActivity;
				if (oParentActivity != null)
				{
					bool bRegisteredForRefresh = oParentActivity.RegisterFragmentForRefresh(this);
					Logger.Trace("[BaseFragment:OnViewCreated] bRegisteredForRefresh=" + bRegisteredForRefresh);
				}

				// This runs after registration, so the fragment can already receive refresh calls
				// while it initializes.
				UfInitializeForm(view, savedInstanceState);

				// Set flag to show that this onCreateView has run
				m_bInitialized = true;
			}

			Logger.Trace("[BaseFragment:OnViewCreated] Complete");
		}

		public override void OnCreateOptionsMenu(Android.Views.IMenu menu, Android.Views.MenuInflater inflater)
		{
			Logger.Trace("[BaseFragment:OnCreateOptionsMenu]");

			// A menu is inflated only when both checks pass. For example, HasActionBarMenu
			// returning true with GetActionBarMenu still at MENU_NONE (0) falls through to the
			// base call.
			if ((HasActionBarMenu()) && (GetActionBarMenu() != MENU_NONE))
			{
				inflater.Inflate(GetActionBarMenu(), menu);
			}
			else
			{
				base.OnCreateOptionsMenu(menu, inflater);
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Logger.Trace("[BaseFragment:OnOptionsItemSelected]");

			// This short-circuits: when the subclass handler returns true, the base handler is
			// never consulted.
			return this.HandleActionBarMenu(item) ||
				base.OnOptionsItemSelected(item);
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			Logger.Trace("[BaseFragment:OnDestroyView] View must be reinitiailized to be reused");

			// ----------------------------------------------
			// NOTES
			// ----------------------------------------------
			// Each Fragment that just extends this class
			// must be capable of reinitializing any GUI fields
			// when it's view is destroyed. This is because every time
			// the Fragment is used after having left the FragmentStack,
			// its View must be recreated.

			BaseFragmentActivity oParentActivity = this.Activity as BaseFragmentActivity;
			// This undoes the registration made in OnViewCreated. The flag is reset below so that
			// the next OnViewCreated initializes the new view.
			if (oParentActivity != null)
			{
				bool bUnregisteredForRefresh = oParentActivity.UnregisterFragmentForRefresh(this);
				Logger.Trace("[BaseFragment:OnDestroyView] bUnregisteredForRefresh=" + bUnregisteredForRefresh);
			}

			// ALWAYS re-initialize
			m_bInitialized = false;
		}

		// -----------------------------------------------
		// ACTION BAR
		// -----------------------------------------------
		protected virtual bool HasActionBarMenu()
		{
			return false;
		}

		protected virtual int GetActionBarMenu()
		{
			return MENU_NONE;
		}

		protected virtual bool HandleActionBarMenu(IMenuItem oItem)
		{
			return false;
		}

		// ----------------------------------------------
		// GUI
		// ----------------------------------------------
		public virtual View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[BaseFragment:UfPrepareForm]");

			return null;
		}

		public virtual void UfInitializeForm(View oView, Bundle oBundle)
		{
			Logger.Trace("[BaseFragment:UfInitializeForm]");
		}

		public virtual async Task UfPopulateForm()
		{
			Logger.Trace("[BaseFragment:UfPopulateForm]");
			await Task.CompletedTask;
		}

		public virtual async Task UfRefreshForm()
		{
			Logger.Trace("[BaseFragment:UfRefreshForm]");

			// Refresh repeats population by default, so a subclass that overrides only
			// UfPopulateForm gets the same behaviour on resume and on refresh.
			await UfPopulateForm();
		}

		// ----------------------------------------------
		// EVENTS
		// ----------------------------------------------
		protected void HandleEditorAction(Object sender, TextView.EditorActionEventArgs e)
		{
			Logger.Trace("[BaseFragment:HandleEditorAction] e.ActionId=" + e.ActionId);
			// The event stays marked unhandled for every action, including Go, so the editor still
			// does its default processing.
			e.Handled = false;

			if (e.ActionId == Android.Views.InputMethods.ImeAction.Go)
			{
				Logger.Trace("[BaseFragment:HandleEditorAction] Send!");

				// -----------------------------------------
				// HIDE THE KEYBOARD
				// -----------------------------------------
				EditText oView = sender as EditText;
				// The keyboard is hidden using the sender's window token before the subclass
				// handler runs.
				var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(oView.WindowToken, 0);

				// -----------------------------------------
				// INVOKE SUBCLASS HANDLER FOR [GO]
				// -----------------------------------------
				// Invoke subclass from hear
				// since this method is common
				KeyboardGo(oView);
			}
		}

		protected virtual void KeyboardGo(View oView)
		{
			Logger.Trace("[BaseFragment:KeyboardGo]");
		}

		/// <summary>
		/// A new BaseUiUtilities is created on every call. Overriding this swaps the implementation
		/// behind all the view helpers below.
		/// </summary>
		protected virtual BaseUiUtilities GetUtilities()
		{
			return new BaseUiUtilities();
		}

		// ----------------------------------------------
		// VIEW UTILITIES
		// ----------------------------------------------
		protected string GetTextViewValue(int iResourceID)
		{
			// Missing or unreadable views yield an empty string unless another default is given.
			return GetTextViewValue(iResourceID, "");
		}

		protected string GetTextViewValue(int iResourceID, string sDefault)
		{
			// All these helpers work on this.View, which exists only between OnCreateView and
			// OnDestroyView.
			return GetUtilities().GetTextViewValue(this.View, iResourceID, sDefault);
		}

		protected bool SetTextViewValue(int iResourceID, string sValue, bool bCursorAtEnd = false)
		{
			return GetUtilities().SetTextViewValue(this.View, iResourceID, sValue, bCursorAtEnd);
		}

		protected int ClearEditTextValues(ViewGroup oRootView)
		{
			return GetUtilities().ClearEditTextValues(oRootView);
		}

		public bool SetEditTextCursorPosition(int iResourceID, bool bCursorAtEnd = false)
		{
			return GetUtilities().SetEditTextCursorPosition(this.View,
				iResourceID, bCursorAtEnd);
		}

		public bool SetFocus(int iResourceID)
		{
			return GetUtilities().SetFocus(this.View, iResourceID);
		}

		public bool GetSwitchValue(int iResourceID, bool bDefault)
		{
			return GetUtilities().GetSwitchValue(this.View, iResourceID, bDefault);
		}

		public bool SetSwitchValue(int iResourceID, bool bValue, bool bDisabled = false)
		{
			return GetUtilities().SetSwitchValue(this.View, iResourceID, bValue, bDisabled);
		}

		protected bool HideKeyboard()
		{
			return GetUtilities().HideKeyboard(this.Activity);
		}
	}
}
