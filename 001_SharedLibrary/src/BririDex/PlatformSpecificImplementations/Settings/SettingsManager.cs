/*
 * Wraps the platform's IPlatformSettings, which is resolved from TinyIoC on the first construction
 * and held in a static field shared by every instance. It adds typed helpers on top of the string,
 * int and bool storage. Dates are stored as round-trip "O" strings and objects as JSON text, and
 * both go through the string getter and setter. Reads with a null or empty key, or with no
 * platform settings, return "", 0 or false, and writes in those cases are skipped.
 */
using System;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using TinyIoC;

namespace BririDex.Shared.Core.Settings
{
	public class SettingsManager : IPlatformSettings
	{
		#region FIELDS
		/// <summary>
		/// The field is static, so all instances share one resolved implementation, including the
		/// one BaseAlertManager creates on each threshold check.
		/// </summary>
		protected static IPlatformSettings c_oPlatformSettings;
		#endregion FIELDS

		#region CONSTRUCTORS
		public SettingsManager()
		{
			// Resolving happens only while the field is null, so later instances reuse the first
			// result.
			if (c_oPlatformSettings == null)
			{
				c_oPlatformSettings = TinyIoCContainer.Current.Resolve<IPlatformSettings>();
			}
		}
		#endregion CONSTRUCTORS

		#region IPlatformSettings Members
		public void Refresh()
		{
			if (c_oPlatformSettings != null)
			{
				c_oPlatformSettings.Refresh();
			}
		}

		public string Get(string sKey)
		{
			return GetString(sKey);
		}

		public string GetString(string sKey)
		{
			string sValue = "";
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null)&&(sKey.Length>0))
				{
					sValue = c_oPlatformSettings.GetString(sKey);
				}
			}
			Logger.Trace("[SettingsManager:GetString] " + StringUtilities.ForceString(sKey) + "=" + StringUtilities.ForceString(sValue));
			return sValue;
		}

		public int GetInt(string sKey)
		{
			int iValue = 0;
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null) && (sKey.Length > 0))
				{
					iValue = c_oPlatformSettings.GetInt(sKey);
				}
			}
			Logger.Trace("[SettingsManager:GetInt] " + StringUtilities.ForceString(sKey) + "=" + iValue.ToString());
			return iValue;
		}

		public bool GetBool(string sKey)
		{
			bool bValue = false;
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null) && (sKey.Length > 0))
				{
					bValue = c_oPlatformSettings.GetBool(sKey);
				}
			}
			Logger.Trace("[SettingsManager:GetBool] " + StringUtilities.ForceString(sKey) + "=" + bValue.ToString());
			return bValue;
		}

		public DateTime GetDate(string sKey)
		{
			DateTime dtValue = DateTime.MinValue;
			try
			{
				string sValue = Get(sKey);
				if (StringUtilities.ForceString(sValue).Length > 0)
				{
					// RoundtripKind keeps the Kind recorded in the "O" text, so a value stored by
					// Set(string, DateTime) reads back with the same Kind. Empty or unparsable
					// text yields DateTime.MinValue.
					dtValue = DateTime.Parse(sValue, null, DateTimeStyles.RoundtripKind);
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[SettingsManager:GetDate] EXCEPTION E=" + e.ToString());
			}
			Logger.Trace("[SettingsManager:GetDate] " + StringUtilities.ForceString(sKey) + "=" + dtValue.ToString("O"));
			return dtValue;
		}

		public T GetObject<T>(string sKey)
		{
			T oValue = default(T);

			string sValue = Get(sKey);
			try
			{
				// Text that fails to deserialize is traced, and default(T) is returned.
				oValue = JsonConvert.DeserializeObject<T>(sValue);
			}
			catch (Exception e)
			{
				Logger.Trace("[SettingsManager:GetObject] EXCEPTION E=" + e.ToString());
			}
			return oValue;
		}

		public void Set(string sKey, string sValue)
		{
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null) && (sKey.Length > 0))
				{
					// A null value is ignored rather than clearing the setting.
					if (sValue != null)
					{
						c_oPlatformSettings.Set(sKey, sValue);
					}
				}
			}
		}

		public void Set(string sKey, int iValue)
		{
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null) && (sKey.Length > 0))
				{
					c_oPlatformSettings.Set(sKey, iValue);
				}
			}
		}

		public void Set(string sKey, bool bValue)
		{
			if (c_oPlatformSettings != null)
			{
				if ((sKey != null) && (sKey.Length > 0))
				{
					c_oPlatformSettings.Set(sKey, bValue);
				}
			}
		}

		public void Set(string sKey, DateTime dValue)
		{
			// The "O" format keeps full precision and the Kind so that GetDate can parse the value
			// back.
			Set(sKey, dValue.ToString("O"));
		}

		public void SetObject(string sKey, object oValue)
		{
			string sValue = null;
			try
			{
				sValue = JsonConvert.SerializeObject(oValue);
			}
			catch (Exception e)
			{
				Logger.Trace("[SettingsManager:GetObject] EXCEPTION E=" + e.ToString());
			}
			// If serialization throws, sValue stays null and the string Set skips the write, so
			// the old value remains.
			Set(sKey, sValue);
		}

		public void Dump()
		{
			c_oPlatformSettings.Dump();
		}
		#endregion IPlatformSettings Members
	}
}
