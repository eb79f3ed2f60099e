/*
 * Base for the session credential types; it records the client type and renders the object through
 * StringUtilities.GetProperties.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Models.Session.Credentials
{
	public abstract class SessionCredentials
	{
		public SessionClientType SessionClientType { get; set; }

		public SessionCredentials()
		{
			Logger.Trace("[SessionCredentials:SessionCredentials]");
		}

		/// <summary>
		/// Does nothing here; neither shown subclass overrides it.
		/// </summary>
		public virtual void Validate()
		{

		}

		public override string ToString()
		{
			return StringUtilities.GetProperties(this);
		}
	}
}
