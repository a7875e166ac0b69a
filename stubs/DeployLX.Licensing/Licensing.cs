// Stands in for DeployLX.Licensing (namespace DeployLX.Licensing.v5), the licensing library the
// program validates itself with. This stand-in holds no licence and always refuses: Validate tells
// the user so (unless the request says not to show forms) and throws NoLicenseException, Deactivate
// finds nothing to deactivate, and no call ever returns a licence.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DeployLX.Licensing.v5
{
	public class LicenseValidationRequestInfo
	{
		/// <summary>True keeps validation from showing any window of its own.</summary>
		public bool DontShowForms { get; set; }
	}

	public abstract class Limit
	{
	}

	public class ActivationLimit : Limit
	{
	}

	public class LimitCollection : CollectionBase
	{
		/// <summary>The first limit of the given type, or null.</summary>
		public Limit FindLimitByType(Type type, bool searchChildren)
		{
			foreach (Limit limit in List)
				if (type.IsInstanceOfType(limit))
					return limit;
			return null;
		}
	}

	/// <summary>A validated licence. The stand-in never makes one.</summary>
	public class SecureLicense
	{
		internal SecureLicense() { }

		public bool IsTrial { get; internal set; }
		public string LicenseKey { get; internal set; }
		public string SerialNumber { get; internal set; }
		public LimitCollection Limits { get; } = new LimitCollection();

		/// <summary>Asks for the unlock password; the stand-in accepts none.</summary>
		public bool VerifyUnlockPassword(object instance, Type type, Image logo) => false;
	}

	public class ValidationRecord
	{
	}

	public class ValidationRecordCollection : ReadOnlyCollectionBase
	{
		internal ValidationRecordCollection(params ValidationRecord[] records)
		{
			InnerList.AddRange(records);
		}
	}

	/// <summary>
	/// Thrown when no valid licence is found. Its message is the refusal followed by the reason,
	/// which is also the message of the inner exception.
	/// </summary>
	public class NoLicenseException : Exception
	{
		public NoLicenseException(string message, Exception innerException) : base(message + "\r\n" + innerException.Message, innerException)
		{
			ValidationRecords = new ValidationRecordCollection(new ValidationRecord());
		}

		public ValidationRecordCollection ValidationRecords { get; }
	}

	public static class SecureLicenseManager
	{
		internal const string Reason = "No licence is installed on this computer.";

		/// <summary>Always refuses: shows the refusal unless told not to, then throws NoLicenseException.</summary>
		public static SecureLicense Validate(object instance, Type type, LicenseValidationRequestInfo info)
		{
			string refusal = "A valid license could not be found for " + (type ?? instance?.GetType())?.Name + ".";
			if (info == null || !info.DontShowForms)
				MessageBox.Show(refusal + Environment.NewLine + Reason, "No License", MessageBoxButtons.OK, MessageBoxIcon.Error);
			throw new NoLicenseException(refusal, new ApplicationException(Reason));
		}

		/// <summary>Finds no activation to release and returns false.</summary>
		public static bool Deactivate(SecureLicense license, object instance, Type type, LicenseValidationRequestInfo info) => false;
	}
}
