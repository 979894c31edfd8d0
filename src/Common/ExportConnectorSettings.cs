/*
 * Holds one process-wide licence state. CreateInstance replaces the shared instance with the
 * host's serial number and licence level. CheckActivated and Activate ask LicenseServer.Check for
 * a validity date kept in m_ValidUntil, and activation, trial and expiry are all derived from that
 * date against the clock. An accepted code is written to a text file per connector id under
 * application data, so a later CheckActivated can re-check it. The static events Activated and
 * Expired are raised after the state changes.
 */
using System;
using System.IO;

namespace GALRANIA.Common
{
	///<summary>
	/// Licence state of an export connector: the host's licence and the connector's activation code,
	/// checked by the licence server.
	///</summary>
	public class ExportConnectorSettings
	{
		private static ExportConnectorSettings m_Instance;

		private readonly string m_ConnectorId;
		private readonly string m_SerialNumber;
		private readonly int m_LicenseLevel;
		/// <summary>
		/// MinValue means not activated. MaxValue counts as activated but not expiring, and any
		/// date between the two is a trial end date.
		/// </summary>
		private DateTime m_ValidUntil = DateTime.MinValue;

		public static event EventHandler Activated;
		public static event EventHandler Expired;

		private ExportConnectorSettings(string connectorId, string serialNumber, int licenseLevel)
		{
			m_ConnectorId = connectorId;
			m_SerialNumber = serialNumber;
			m_LicenseLevel = licenseLevel;
		}

		public static ExportConnectorSettings CreateInstance(string connectorId, string serialNumber, int licenseLevel)
		{
			m_Instance = new ExportConnectorSettings(connectorId, serialNumber, licenseLevel);
			return m_Instance;
		}

		public static ExportConnectorSettings Instance
		{
			get { return m_Instance; }
		}

		public bool ExpressActivated
		{
			// The host counts as licensed only with a non-empty serial number and a licence level
			// above zero; otherwise ExpressId is empty.
			get { return !string.IsNullOrEmpty(m_SerialNumber) && (0 < m_LicenseLevel); }
		}

		public string ExpressId
		{
			get { return (ExpressActivated ? m_SerialNumber : string.Empty); }
		}

		public bool IsActivated
		{
			get { return (DateTime.Now < m_ValidUntil); }
		}

		// a trial code: valid until a given date
		public bool IsExpiring
		{
			get { return (DateTime.MinValue < m_ValidUntil) && (m_ValidUntil < DateTime.MaxValue); }
		}

		public bool IsExpired
		{
			get { return IsExpiring && !IsActivated; }
		}

		private string ActivationCodeFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GALRANIA", m_ConnectorId, "ActivationCode.txt"); }
		}

		public string ActivationCode
		{
			get { return (File.Exists(ActivationCodeFile) ? File.ReadAllText(ActivationCodeFile).Trim() : string.Empty); }
			internal set
			{
				Directory.CreateDirectory(Path.GetDirectoryName(ActivationCodeFile));
				File.WriteAllText(ActivationCodeFile, value);
			}
		}

		public bool CheckActivated()
		{
			string answer;
			// Without a host licence or a stored code the server is not asked and the date resets
			// to MinValue, so both IsActivated and IsExpired are false.
			m_ValidUntil = (ExpressActivated && !string.IsNullOrEmpty(ActivationCode) ? LicenseServer.Check(m_ConnectorId, ExpressId, ActivationCode, out answer) : DateTime.MinValue);
			if (IsExpired && (null != Expired))
			{
				Expired(this, EventArgs.Empty);
			}
			return IsActivated;
		}

		///<returns>true if the licence server accepts the code; answer: its message</returns>
		internal bool Activate(string activationCode, out string answer)
		{
			DateTime validUntil = LicenseServer.Check(m_ConnectorId, ExpressId, activationCode, out answer);
			// A date that is not in the future counts as refusal, and the stored date and code
			// file keep their previous values.
			if (validUntil <= DateTime.Now)
			{
				return false;
			}
			m_ValidUntil = validUntil;
			ActivationCode = activationCode;
			if (null != Activated)
			{
				Activated(this, EventArgs.Empty);
			}
			return true;
		}
	}
}
