namespace GALRANIA.Common
{
	///<summary>
	/// The user's profile settings of the host application that the connector follows.
	///</summary>
	internal class AppProfileSettings
	{
		private static AppProfileSettings m_Instance;

		internal static AppProfileSettings Instance
		{
			get { return m_Instance ?? (m_Instance = new AppProfileSettings()); }
		}

		// the host hands no profile to the connector: its default look
		internal string ThemeName
		{
			get { return "DevExpress Style"; }
		}
	}
}
