// Stand-in for the app's Java plugin of device functions: the country of this machine's region
// and the memory of this process's machine, in megabytes.
using System;
using System.Globalization;

namespace AndroidPlugins
{
    public sealed class AndroidNativePlugin
    {
        static readonly AndroidNativePlugin _instance = new AndroidNativePlugin();

        public static AndroidNativePlugin GetInstance()
        {
            return _instance;
        }

        // Empty when the machine names no region.
        public string GetCountryCode(object activity)
        {
            return CultureInfo.CurrentCulture.Name.Length == 0 ? string.Empty : new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
        }

        public string GetCountryCodeFromNetWork(object activity)
        {
            return string.Empty;
        }

        public long GetTotalInternalMemorySize()
        {
            return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024);
        }

        public long GetAvailableInternalMemorySize()
        {
            return GetTotalInternalMemorySize() - GetBusyInternalMemorySize();
        }

        public long GetBusyInternalMemorySize()
        {
            return GC.GetGCMemoryInfo().MemoryLoadBytes / (1024 * 1024);
        }
    }
}
