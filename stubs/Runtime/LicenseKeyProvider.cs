// Stand-in for the licensing system that the original build carried. It grants no licence, so
// LicenseManager.Validate throws LicenseException for every type that names this provider.
using System;
using System.ComponentModel;

namespace dA62hUZZjR15WjfaP36
{
	internal class LicenseKeyProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}
	}
}
