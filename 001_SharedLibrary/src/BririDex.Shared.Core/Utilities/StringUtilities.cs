using System;
using System.Reflection;
using System.Text;

namespace BririDex.Shared.Core.Utilities
{
	/// <summary>
	/// String helpers used for logging and defensive conversions; callable statically or as extensions.
	/// </summary>
	public static class StringUtilities
	{
		#region (Public) Static Methods

		/// <summary>
		/// Helper method called to get a string representation of an object that is never null.
		/// </summary>
		/// <param name="oValue">The object to convert.</param>
		/// <param name="sDefault">The string returned when the object is null.</param>
		/// <returns>The object's string representation, or the default.</returns>
		public static string ForceString(this object oValue, string sDefault = "")
		{
			return (oValue != null ? (oValue.ToString() ?? sDefault) : sDefault);
		}


		/// <summary>
		/// Helper method called to produce a pretty-printed representation of an object's public properties.
		/// </summary>
		/// <param name="oObject">The object to describe.</param>
		/// <returns>A string of the form "Type{Name=Value, ...}".</returns>
		public static string GetProperties(this object oObject)
		{
			if (oObject == null)
			{
				return ("NULL");
			}

			Type oType = oObject.GetType();
			StringBuilder sbResult = new StringBuilder(oType.Name).Append("{");
			bool bFirst = true;
			foreach (PropertyInfo oProperty in oType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (oProperty.GetIndexParameters().Length > 0 || oProperty.GetGetMethod() == null)
				{
					continue;
				}

				string sValue;
				try
				{
					sValue = ForceString(oProperty.GetValue(oObject), "NULL");
				}
				catch (Exception oException)
				{
					sValue = "<" + oException.GetType().Name + ">";
				}

				sbResult.Append(bFirst ? "" : ", ").Append(oProperty.Name).Append("=").Append(sValue);
				bFirst = false;
			}

			return (sbResult.Append("}").ToString());
		}
		#endregion
	}
}
