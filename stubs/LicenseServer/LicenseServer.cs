// Stand-in for the maker's licence server (GALRANIA), which checks a connector's activation code:
// the server cannot be reached from here, so this stand-in refuses every code.
using System;

namespace GALRANIA
{
	public static class LicenseServer
	{
		///<returns>The date until which the code is valid (DateTime.MaxValue: no end), DateTime.MinValue when refused.</returns>
		public static DateTime Check(string connectorId, string expressId, string activationCode, out string answer)
		{
			answer = "The licence server cannot be reached: the activation code was not accepted.";
			return DateTime.MinValue;
		}
	}
}
