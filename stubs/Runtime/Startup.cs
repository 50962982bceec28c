// Stand-in for the start-up part of the runtime that the original build carried.
using System;

namespace EmbeddedResources
{
	internal static class ResourceBootstrap
	{
		internal static void EnsureRegistered()
		{
			// The stand-in string store needs no registration.
		}
	}
}

namespace Startup
{
	internal static class InitializerHost
	{
		internal static void Warmup()
		{
			EmbeddedResources.ResourceBootstrap.EnsureRegistered();
		}
	}
}

namespace Metadata
{
	internal static class MetadataResolver
	{
		// Maps the original build's metadata tokens that the code names to this build's types.
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			switch (token)
			{
				case 33554434:
					return typeof(Licensing.LicenseGuard).TypeHandle;
				case 33554538:
					return typeof(MessageDialogApp.ProgressForm).TypeHandle;
			}
			throw new ArgumentOutOfRangeException("token");
		}
	}
}
