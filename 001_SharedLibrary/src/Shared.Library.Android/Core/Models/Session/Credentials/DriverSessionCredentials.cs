/*
 * Driver login credentials whose setters reject null or too-short values with an ArgumentException
 * and keep the previous value.
 */
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.Session.Credentials
{
	public class DriverSessionCredentials : SessionCredentials
	{
		public string Company
		{
			get
			{
				return m_sCompany;
			}
			set
			{
				// Company needs at least three characters: "AB" throws, while "ABC" is stored.
				if (value == null || value.Length < 3)
				{
					throw new System.ArgumentException("Invalid company.  Please try again.");
				}
				else
				{
					m_sCompany = value;
				}
			}
		}

		public string Truck
		{
			get
			{
				return m_sTruck;
			}
			set
			{
				// Truck, driver and PIN only need to be non-null and non-empty.
				if (value == null || value.Length < 1)
				{
					throw new System.ArgumentException("Invalid truck.  Please try again.");
				}
				else
				{
					m_sTruck = value;
				}
			}
		}

		public string Driver
		{
			get
			{
				return m_sDriver;
			}
			set
			{
				if (value == null || value.Length < 1)
				{
					throw new System.ArgumentException("Invalid driver.  Please try again.");
				}
				else
				{
					m_sDriver = value;
				}
			}
		}

		public string PIN
		{
			get
			{
				return m_sPIN;
			}
			set
			{
				if (value == null || value.Length < 1)
				{
					throw new System.ArgumentException("Invalid PIN.  Please try again.");
				}
				else
				{
					m_sPIN = value;
				}
			}
		}

		/// <summary>
		/// The fields start empty, so the getters return "" rather than null before any setter
		/// runs. Subclasses can assign these fields directly, which bypasses the setter checks.
		/// </summary>
		protected string m_sCompany = "";
		protected string m_sTruck = "";
		protected string m_sDriver = "";
		protected string m_sPIN = "";

		public DriverSessionCredentials()
		{
			Logger.Trace("[DriverSessionCredentials:DriverSessionCredentials]");
		}
	}
}
