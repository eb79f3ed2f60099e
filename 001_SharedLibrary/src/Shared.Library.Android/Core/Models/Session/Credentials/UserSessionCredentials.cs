/*
 * User login credentials; both setters throw ArgumentException on a null or empty value and leave
 * the stored value unchanged.
 */
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.Session.Credentials
{
	public class UserSessionCredentials : SessionCredentials
	{
		public string Username
		{
			get
			{
				return m_sUsername;
			}
			set
			{
				if (value == null || value.Length < 1)
				{
					throw new System.ArgumentException("Invalid username.  Please try again.");
				}
				else
				{
					m_sUsername = value;
				}
			}
		}

		public string Password
		{
			get
			{
				return m_sPassword;
			}
			set
			{
				if (value == null || value.Length < 1)
				{
					throw new System.ArgumentException("Invalid password.  Please try again.");
				}
				else
				{
					m_sPassword = value;
				}
			}
		}

		/// <summary>
		/// Start as empty strings, so the getters never return null unless a subclass assigns these
		/// fields directly.
		/// </summary>
		protected string m_sUsername = "";
		protected string m_sPassword = "";

		public UserSessionCredentials()
		{
			Logger.Trace("[UserSessionCredentials:UserSessionCredentials]");
		}
	}
}
