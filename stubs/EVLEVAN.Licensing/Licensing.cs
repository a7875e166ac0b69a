// Stands in for EVLEVAN.Licensing, the maker's helpers around the licensing library: building a
// validation request and looking up a serial number. The serial look-up needs the maker's licence
// server, which this stand-in does not have, so it always refuses.
using System;
using DeployLX.Licensing.v5;

namespace EVLEVAN.Licensing
{
	public static class Requests
	{
		/// <summary>
		/// A validation request for the given licence key and licence file. The stand-in's
		/// validation refuses every request, so neither is read.
		/// </summary>
		public static LicenseValidationRequestInfo GetLicenseRequestInfo(string licenseKey, byte[] licenseFile) =>
			new LicenseValidationRequestInfo();
	}

	public class SerialInfoData
	{
		internal SerialInfoData() { }

		public string LicenseType { get; internal set; }
		public DateTime ExpirationDate { get; internal set; }
	}

	/// <summary>The licence types a serial number's LicenseType names.</summary>
	public static class ExpirationType
	{
		public const string FixedEndDate = "FixedEndDate";
	}

	public static class SerialInfo
	{
		/// <summary>Always refuses with NoLicenseException: no serial number is known here.</summary>
		public static SerialInfoData GetSerialInfoNoUser(string serialNumber) =>
			throw new NoLicenseException("The serial number " + serialNumber + " could not be looked up.", new ApplicationException("No licence server is reachable."));
	}
}
