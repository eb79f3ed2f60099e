/*
 * Shows a preference screen chosen by intent extras: an optional title string resource and a
 * required preference XML resource. OnCreate loads the preferences, writes their defaults, and
 * sets each summary to its current value, walking into categories recursively. From OnResume to
 * OnPause the activity listens for shared-preference changes and refreshes the summary of the
 * changed key. Password-type text preferences show asterisks instead of their value.
 */
using System;
using Android.App;
using Android.Content;

using Android.Preferences;
using Android.OS;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI
{
	[Activity(Label = "BasePreferenceActivity")]
	public class BasePreferenceActivity : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener
	{
		// CALLER SPECIFIES
		public const string INTENT_PARAMETER_TITLE_RESOURCE_ID = "TitleResourceId";
		public const string INTENT_PARAMETER_PREFERENCE_RESOURCE_ID = "PreferenceResourceId";

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Logger.Trace("[BasePreferenceActivity:OnCreate]");

			int iTitleResourceId = Intent.GetIntExtra(INTENT_PARAMETER_TITLE_RESOURCE_ID, 0);
			int iPreferenceResourceId = Intent.GetIntExtra(INTENT_PARAMETER_PREFERENCE_RESOURCE_ID, 0);

			// Zero is also what GetIntExtra returns when the extra is absent, so a missing title
			// only logs a warning.
			if (iTitleResourceId > 0)
			{
				try
				{
					// Any failure while setting the title, such as having no action bar, is logged
					// and ignored.
					ActionBar.SetTitle(iTitleResourceId);
				}
				catch (System.Exception)
				{
					Logger.Trace("[BasePreferenceActivity:OnCreate] No Action Bar");
				}
			}
			else
			{
				Logger.Trace("[BasePreferenceActivity:OnCreate] " +
					"WARNING- No Title for Preference Screen");
			}

			if (iPreferenceResourceId > 0)
			{
				AddPreferencesFromResource(iPreferenceResourceId);
				// Because readAgain is false, defaults are applied only if they have not been set
				// before, so values already stored are kept.
				PreferenceManager.SetDefaultValues(this.ApplicationContext, iPreferenceResourceId, false);

				// Set the summaries initially
				for (int iPrefNum = 0; iPrefNum < PreferenceScreen.PreferenceCount; iPrefNum++)
				{
					initSummary(PreferenceScreen.GetPreference(iPrefNum));
				}
			}
			else
			{
				// The preference resource is required; a missing or zero id makes OnCreate throw.
				throw new System.Exception("INTENT_PARAMETER_PREFERENCE_RESOURCE_ID is missing from the Intent. " +
					"See BasePreferenceActivity for additional details.");
			}
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Set up a listener whenever a key changes
			PreferenceScreen.SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
		}

		protected override void OnPause()
		{
			base.OnPause();

			// Remove the listener for key changes
			PreferenceScreen.SharedPreferences.UnregisterOnSharedPreferenceChangeListener(this);
		}

		// -------------------------------------------
		// UTILITIES
		// -------------------------------------------
		public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
		{
			// For a key not on this screen, FindPreference can give null, and neither type check
			// in updatePrefSummary matches it.
			updatePrefSummary(this.FindPreference(key));
		}

		protected void initSummary(Preference p)
		{
			// Categories hold no value of their own, so their children are summarized recursively.
			if (p is PreferenceCategory)
			{
				PreferenceCategory pCat = (PreferenceCategory)p;
				for (int iPrefNum = 0; iPrefNum < pCat.PreferenceCount; iPrefNum++)
				{
					initSummary(pCat.GetPreference(iPrefNum));
				}
			}
			else
			{
				updatePrefSummary(p);
			}
		}

		protected void updatePrefSummary(Preference p)
		{
			// The two checks are independent; a preference of any other type keeps its existing
			// summary.
			if (p is ListPreference)
			{
				ListPreference listPref = (ListPreference)p;
				p.Summary = listPref.Entry;
			}
			if (p is EditTextPreference)
			{
				EditTextPreference editTextPref = (EditTextPreference)p;
				string sValue = editTextPref.Text;

				Logger.Trace("[BasePreferenceActivity:updatePrefSummary] " +
					"editTextPref=" + editTextPref.ToString());
				Logger.Trace("[BasePreferenceActivity:updatePrefSummary] " +
					"sValue=" + (sValue != null ? "[set]" : "null"));
				Logger.Trace("[BasePreferenceActivity:updatePrefSummary] " +
					"InputType=" + editTextPref.EditText.InputType);

				// ------------------------------------
				// MASSIVE HACK TO MASK PASSWORD
				// ------------------------------------
				int iInputType = ((int)(editTextPref.EditText.InputType &
					Android.Text.InputTypes.MaskVariation));
				// MaskVariation keeps only the variation bits of the input type, so the class bits
				// do not affect which case matches.
				switch (iInputType)
				{
					case ((int)Android.Text.InputTypes.NumberVariationPassword):
					case ((int)Android.Text.InputTypes.TextVariationPassword):
					case ((int)Android.Text.InputTypes.TextVariationWebPassword):
						// A null value stays null, which clears the summary. Otherwise the length
						// is kept: a stored "abc" is shown as "***".
						if (sValue != null)
						{
							sValue = new string('*', sValue.Length);
						}
						break;
				}

				// ------------------------------------
				// SET TO DISPLAY
				// ------------------------------------
				p.Summary = sValue;
			}
		}
	}
}
