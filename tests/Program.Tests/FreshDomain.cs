using System;

namespace Program.Tests
{
    // Runs a static test body in a new AppDomain, where the library's process-wide caches start empty.
    internal static class FreshDomain
    {
        internal static void Run(CrossAppDomainDelegate body)
        {
            AppDomain domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(body);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
