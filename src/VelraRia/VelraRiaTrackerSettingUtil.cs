using UnityEngine;
using System.Collections.Generic;

namespace VelraRia
{
    public static class VelraRiaTrackerSettingUtil
    {
        public static string trackerSettingsAssetName = "DRATADEXTrackerSettings";
        public static string trackerSettingsPath = "HiveSDK/Resources";
        public static string trackerSettingsAssetExtension = ".asset";
        public static void ApplyVelraRiaTrackingSetting(Parameter arg)
        {
            Dictionary<string, object> DRATADEXTrackerSetting = GetVelraRiaSetting();

            if (arg.ContainsKey("Tracking") == false && DRATADEXTrackerSetting != null)
            {
                arg.Add("Tracking", DRATADEXTrackerSetting);
            }
        }

        private static Dictionary<string, object> GetVelraRiaSetting()
        {
            Dictionary<string, object> DRATADEXTrackerSetting = null;
            bool isDebugMode = VelraRiaTrackerSetting.IsDebugMode;
            VelraRiaTrackerSetting.Settings setting = null;

#if UNITY_ANDROID
            setting = VelraRiaTrackerSetting.AndroidSetting;
#elif UNITY_IOS
            setting = VelraRiaTrackerSetting.IOSSetting;
#endif
            if (isEmptySetting(setting) == false)
            {
                DRATADEXTrackerSetting = new Dictionary<string, object>();
                DRATADEXTrackerSetting.Add("debugMode", isDebugMode);
                string[] moduleNames = { "MAT", "Adjust", "Partytrack" };

                for (int i = 0; i < (int)(VelraRiaTrackerSetting.Modules.Max); i++)
                {
                    VelraRiaTrackerSetting.Modules module = (VelraRiaTrackerSetting.Modules)i;
                    if (isModuleSettingEmpty(module, setting) == false)
                    {
                        DRATADEXTrackerSetting.Add(moduleNames[i], makeSettingArg(module, setting));
                    }
                }
            }
            return DRATADEXTrackerSetting;
        }

        private static Dictionary<string, object> makeSettingArg(VelraRiaTrackerSetting.Modules module, VelraRiaTrackerSetting.Settings setting)
        {
            Dictionary<string, object> arg = new Dictionary<string, object>();

            switch (module)
            {
                case VelraRiaTrackerSetting.Modules.Adjust:
                    {
                        arg.Add("appToken", setting.appToken);
                    }
                    break;

                case VelraRiaTrackerSetting.Modules.MAT:
                    {
                        arg.Add("advertiserID", setting.advertiserID);
                        arg.Add("conversionKey", setting.conversionKey);
                    }
                    break;

                case VelraRiaTrackerSetting.Modules.Partytrack:
                    {
                        arg.Add("appID", setting.appID);
                        arg.Add("appKey", setting.appKey);
                        arg.Add("optimizeFacebookAd", setting.optimizeFacebookAd);
                    }
                    break;
            }

            Dictionary<string, object> matchingTable = setting.GetMatchingTable(module);
            if (matchingTable.Count > 0)
            {
                arg.Add("Matching", matchingTable);
            }

            return arg;
        }

        private static bool isEmptySetting(VelraRiaTrackerSetting.Settings setting)
        {
            bool result = true;
            if (setting != null)
            {
                if (isAllModuleSettingEmpty(setting) == false)
                {
                    result = false;
                }
            }
            return result;
        }

        private static bool isAllModuleSettingEmpty(VelraRiaTrackerSetting.Settings setting)
        {
            return (isModuleSettingEmpty(VelraRiaTrackerSetting.Modules.Adjust, setting)
                && isModuleSettingEmpty(VelraRiaTrackerSetting.Modules.MAT, setting)
                && isModuleSettingEmpty(VelraRiaTrackerSetting.Modules.Partytrack, setting));
        }

        private static bool isModuleSettingEmpty(VelraRiaTrackerSetting.Modules module, VelraRiaTrackerSetting.Settings setting)
        {
            bool result = false;
            switch (module)
            {
                case VelraRiaTrackerSetting.Modules.MAT:
                    result = (setting.advertiserID.Length == 0 || setting.conversionKey.Length == 0);
                    break;
                case VelraRiaTrackerSetting.Modules.Adjust:
                    result = (setting.appToken.Length == 0);
                    break;
                case VelraRiaTrackerSetting.Modules.Partytrack:
                    result = (setting.appKey.Length == 0 || setting.appID == 0);
                    break;
            }
            return result;
        }
    }
}
