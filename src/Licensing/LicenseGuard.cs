using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Metadata;
using EmbeddedResources;
using dA62hUZZjR15WjfaP36;

namespace Licensing
{
	[LicenseProvider(typeof(LicenseKeyProvider))]
	internal static class LicenseGuard
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		static LicenseGuard()
		{
			// Embedded components are registered first, since resolving the type handle below may
			// need them loaded.
			LicenseGuard.InitializeDependencies();
			// LicenseManager.Validate throws LicenseException when no valid licence is found; that
			// fails this static constructor, so every later use of LicenseGuard throws
			// TypeInitializationException.
			LicenseGuard.ValidateLicense(Type.GetTypeFromHandle(LicenseGuard.ResolveTypeHandle(33554434)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeDependencies()
		{
			ResourceBootstrap.EnsureRegistered();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			return MetadataResolver.ResolveTypeHandle(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ValidateLicense(Type t)
		{
			LicenseManager.Validate(t);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsLicenseValid()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUnlicensed()
		{
			return false;
		}
	}
}
