/*
 * Wraps the app's default SharedPreferences as a key-value settings store. Construction applies
 * XML defaults from a resource, then runs an overridable hook that writes hidden defaults and
 * stores a flag key in the same commit; while that flag holds a non-empty value the hook is not
 * run again. Getters return "", 0 or false when a key is missing or the read throws. Setters write
 * with Apply and swallow errors.
 */
using System;
using Android.Content;
using Android.Preferences;

using BririDex.Shared.Core.Settings;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.Settings
{
	public class AndroidSettings : IPlatformSettings
	{
		// PROTECTED CONSTANTS ____________________________________________________
		protected const string PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED = "_OutrHiddenDefaultsInitialized_";

		// PROTECTED PROPERTIES ___________________________________________________
		protected ISharedPreferences	m_oPreferences		= null;

		// INITIALIZATION _________________________________________________________
		public AndroidSettings(Context oApplicationContext,int iSettingsResource)
		{
			// The success value returned by LoadDefaults is discarded here.
			LoadDefaults(oApplicationContext, iSettingsResource);
		}

		// PROTECTED METHODS ______________________________________________________
		protected bool LoadDefaults(Context oApplicationContext,int iSettingsResource)
		{
			bool bSuccess = false;
			Logger.Trace("[AndroidSettings:LoadDefaults]");

			// Zero means no defaults resource. With readAgain false, Android applies the XML
			// defaults only once and does not overwrite values the user has already changed.
			if (iSettingsResource != 0)
			{
				// Load the default settings
				PreferenceManager.SetDefaultValues(oApplicationContext, iSettingsResource, false);		
			}

			// Get the preferences
			m_oPreferences = PreferenceManager.GetDefaultSharedPreferences(oApplicationContext);

			// Initialize the hidden preferences
			if (!IsHiddenInitialized())
			{
				bSuccess = InitiailizeHiddenSettings(oApplicationContext);
			}
			else
			{
				bSuccess = true;	
			}
			
			return bSuccess;
		}

		protected virtual bool IsHiddenInitialized()
		{
			bool bInitialized = false;
			try
			{
				string sInitialized = m_oPreferences.GetString(PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED,"");
				// Any non-empty string counts as initialized, not just the "1" written below.
				if ((sInitialized != null) && (sInitialized.Length > 0))
				{
					Logger.Trace("[AndroidSettings:IsHiddenInitiailized] sInitialized=" + sInitialized);
					bInitialized = true;
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidSettings:IsHiddenInitiailized] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidSettings:IsHiddenInitialized] bInitialized=" + bInitialized);
			return bInitialized;
		}

		protected virtual bool InitiailizeHiddenSettings(Context oContext)
		{
			bool bSuccess = false;
			Logger.Trace("[AndroidSettings:InitiailizeHiddenSettings]");
			try
			{
				if (m_oPreferences != null)
				{
					// The hidden defaults and the flag go into one editor, so a single Commit
					// writes them together. If LoadHiddenDefaults throws, nothing is committed and
					// the next construction tries again.
					ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
					if (oEditor != null)
					{
						LoadHiddenDefaults(oEditor);
						oEditor.PutString(PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED, "1");
						// Commit writes synchronously, so the flag is on disk before true is
						// returned.
						oEditor.Commit();
						bSuccess = true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidSettings:InitiailizeHiddenSettings] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidSettings:InitiailizeHiddenSettings] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// The base hook adds nothing. Overrides should only put values into the editor, because
		/// the caller commits it.
		/// </summary>
		protected virtual void LoadHiddenDefaults(ISharedPreferencesEditor oEditor)
		{
			Logger.Trace("[AndroidSettings:LoadHiddenDefaults]");
		}

		// IMPLEMENTATION: SETTINGS _______________________________________________		
		public void Refresh()
		{
			Logger.Trace("[AndroidSettings:Refresh]");

		}

		public string GetString(string sKey)
		{
			string sValue = "";

			try
			{
				// Reading a key stored as another type throws on Android, so the caller gets ""
				// instead.
				sValue = m_oPreferences.GetString(sKey,"");
			}
			catch (Exception) {}

			return sValue;
		}

		public int GetInt(string sKey)
		{
			int iValue = 0;

			try
			{
				iValue = m_oPreferences.GetInt(sKey, 0);
			}
			catch (Exception) {}

			return iValue;
		}

		public bool GetBool(string sKey)
		{
			bool bValue = false;

			try
			{
				bValue = m_oPreferences.GetBoolean(sKey,false);
			}
			catch (Exception) {}

			return bValue;
		}

		public void Set(string sKey, string sValue)
		{
			try
			{
				ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
				oEditor.PutString(sKey, sValue);
				// Apply updates the in-memory preferences at once and writes to disk in the
				// background.
				oEditor.Apply();
			}
			catch (Exception) {}
		}

		public void Set(string sKey,int iValue)
		{
			try
			{
				ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
				oEditor.PutInt(sKey, iValue);
				oEditor.Apply();
			}
			catch (Exception) {}
		}

		public void Set(string sKey,bool bValue)
		{
			try
			{
				ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
				oEditor.PutBoolean(sKey, bValue);
				oEditor.Apply();
			}
			catch (Exception) {}
		}

		public void Dump()
		{
			Logger.Trace("[AndroidSettings:Dump]");
			foreach (var oEntry in m_oPreferences.All)
			{
				Logger.Trace("[AndroidSettings:Dump] " + oEntry.Key + "=" + oEntry.Value);
			}
			Logger.Trace("[AndroidSettings:Dump] Complete");
		}
	}
}
