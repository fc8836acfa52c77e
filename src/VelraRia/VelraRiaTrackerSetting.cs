/*
 * Holds tracker settings for Android and iOS in a ScriptableObject reached through a lazily loaded
 * static instance. Instance first tries Resources.Load with the asset name from
 * VelraRiaTrackerSettingUtil and otherwise creates an empty in-memory object, which this code does
 * not save. Each Settings keeps per-module event-name tables in dictionaries, which Unity does not
 * serialize, so the ISerializationCallbackReceiver hooks flatten them to JSON strings in two
 * serialized fields before saving and rebuild them after loading. GetMatchingTable merges the
 * default and custom table of one module for VelraRiaTrackerSettingUtil.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

namespace VelraRia
{
    [System.Serializable]
    public class VelraRiaTrackerSetting : ScriptableObject
    {
        /// <summary>
        /// Values 0 to 2 double as indexes into ModuleNames, and Max is the count used as loop
        /// bound; None marks a name matching no module.
        /// </summary>
        public enum Modules
        {
            None = -1,
            MAT = 0, Adjust, Partytrack, Max
        };


        /// <summary>
        /// Order must follow Modules, since beforeSerialize and stringToModule map between enum and
        /// name by index; these names are the JSON keys.
        /// </summary>
        private static string[] ModuleNames = { "MAT", "Adjust", "Partytrack" };
        private static VelraRiaTrackerSetting instance;
        private static string trackerSettingsAssetName = VelraRiaTrackerSettingUtil.trackerSettingsAssetName;
        private static string trackerSettingsPath = VelraRiaTrackerSettingUtil.trackerSettingsPath;
        private static string trackerSettingsAssetExtension = VelraRiaTrackerSettingUtil.trackerSettingsAssetExtension;

        //Load the resources
        private static VelraRiaTrackerSetting Instance
        {
            get
            {
                // Resolved once and cached; Resources.Load is not tried again even if the first
                // attempt fell back to a blank object.
                if (instance == null)
                {
                    instance = Resources.Load(trackerSettingsAssetName) as VelraRiaTrackerSetting;

                    if (instance == null)
                    {
                        Debug.Log("New Create");
                        instance = CreateInstance<VelraRiaTrackerSetting>();
                    }
                }

                return instance;
            }
        }

        [SerializeField]
        bool isDebugMode;
        [SerializeField]
        Settings androidSetting;
        [SerializeField]
        Settings iOSSetting;

        /// <summary>
        /// All three properties go through Instance, so the first access to any of them triggers
        /// the load.
        /// </summary>
        public static bool IsDebugMode
        {
            get { return Instance.isDebugMode; }
            set { Instance.isDebugMode = value; }
        }
        public static Settings IOSSetting
        {
            get { return Instance.iOSSetting; }
            set { Instance.iOSSetting = value; }
        }

        public static Settings AndroidSetting
        {
            get { return Instance.androidSetting; }
            set { Instance.androidSetting = value; }
        }

        [System.Serializable]
        public class Settings : ISerializationCallbackReceiver
        {
            /// <summary>
            /// These JSON strings, not the dictionaries, are what Unity saves.
            /// </summary>
            [SerializeField]
            string _defaultKeyValue;
            [SerializeField]
            string _customKeyValue;


            [SerializeField]
            public string advertiserID;
            [SerializeField]
            public string conversionKey;

            [SerializeField]
            public string appToken;

            [SerializeField]
            public int appID;
            [SerializeField]
            public string appKey;

            [SerializeField]
            public bool optimizeFacebookAd;

            public Dictionary<Modules, Dictionary<string, string>> keyMatchingTable;
            public Dictionary<Modules, Dictionary<string, string>> customEventKeyMatchingTable;

            /// <summary>
            /// Default tables for a new object; when Unity deserializes an existing one,
            /// OnAfterDeserialize replaces both with tables rebuilt from the saved JSON.
            /// </summary>
            public Settings()
            {
                keyMatchingTable = new Dictionary<Modules, Dictionary<string, string>>
                {
                    { Modules.MAT,new Dictionary<string, string>{ { "Purchase", "Purchase" }, { "TutorialComplete", "Tutorial Complete" } } },
                    { Modules.Adjust,new Dictionary<string, string>
                                    { { "Update", string.Empty }, { "Purchase", string.Empty }, { "TutorialComplete", string.Empty } } },
                    { Modules.Partytrack, new Dictionary<string, string>{{ "TutorialComplete", "Tutorialcomplete" }} }
                };

                customEventKeyMatchingTable = new Dictionary<Modules, Dictionary<string, string>>
                {
                        { Modules.MAT,new Dictionary<string, string>()},
                        { Modules.Adjust,new Dictionary<string, string>() },
                        { Modules.Partytrack, new Dictionary<string, string>()}
                };
            }

            /// <summary>
            /// Default entries with an empty value are skipped, and a custom entry is added only if
            /// non-empty and its key is not already present, so defaults win. For MAT with custom
            /// {Purchase: Buy, Level: Lv} the result is Purchase→Purchase,
            /// TutorialComplete→Tutorial Complete, Level→Lv. The module must be a key of both
            /// tables.
            /// </summary>
            public Dictionary<string, object> GetMatchingTable(Modules module)
            {
                Dictionary<string, object> matchingTable = new Dictionary<string, object>();

                foreach (KeyValuePair<string, string> entry in keyMatchingTable[module])
                {
                    if (string.IsNullOrEmpty(entry.Value) == false)
                        matchingTable.Add(entry.Key, entry.Value);
                }

                foreach (KeyValuePair<string, string> entry in customEventKeyMatchingTable[module])
                {
                    if (!string.IsNullOrEmpty(entry.Value) && matchingTable.ContainsKey(entry.Key) == false)
                        matchingTable.Add(entry.Key, entry.Value);
                }

                return matchingTable;
            }

            /// <summary>
            /// Runs before Unity writes the object, refreshing both JSON strings from the current
            /// dictionaries.
            /// </summary>
            public void OnBeforeSerialize()
            {
                _defaultKeyValue = beforeSerialize(keyMatchingTable);
                _customKeyValue = beforeSerialize(customEventKeyMatchingTable);
            }

            /// <summary>
            /// Runs after Unity fills the serialized fields, rebuilding both dictionaries from the
            /// JSON strings.
            /// </summary>
            public void OnAfterDeserialize()
            {
                afterDeserialize(out keyMatchingTable, _defaultKeyValue);
                afterDeserialize(out customEventKeyMatchingTable, _customKeyValue);
            }

            //serialize
            private string beforeSerialize(Dictionary<Modules, Dictionary<string, string>> targetMatchTable)
            {
                // Only modules present in the table are written, each under its ModuleNames entry,
                // as in {"Adjust":{"Update":""}}; values are copied into string-to-object maps for
                // Json.Serialize.
                Dictionary<string, object> arg = new Dictionary<string, object>();
                for (int i = 0; i < (int)Modules.Max; i++)
                {
                    Modules module = (Modules)i;
                    if (targetMatchTable.ContainsKey(module))
                    {
                        Dictionary<string, object> subArg = new Dictionary<string, object>();
                        foreach (KeyValuePair<string, string> entry in targetMatchTable[module])
                        {
                            subArg.Add(entry.Key, entry.Value);
                        }
                        arg.Add(VelraRiaTrackerSetting.ModuleNames[i], subArg);
                    }
                }
                return Json.Serialize(arg);
            }

            //De serialize
            private void afterDeserialize(out Dictionary<Modules, Dictionary<string, string>> targetMatchTable, string jsonData)
            {
                // All three modules get an empty table first, so indexing by MAT, Adjust or
                // Partytrack works even when the JSON lacks a module or does not yield a
                // dictionary.
                targetMatchTable = new Dictionary<Modules, Dictionary<string, string>>();

                for (int i = 0; i < (int)Modules.Max; i++)
                {
                    targetMatchTable.Add((Modules)i, new Dictionary<string, string>());
                }

                Dictionary<string, object> deserializeDataObject = Json.Deserialize(jsonData) as Dictionary<string, object>;
                if (deserializeDataObject == null)
                    return;
                foreach (KeyValuePair<string, object> entry in deserializeDataObject)
                {
                    Dictionary<string, object> stringObjectDictionary = entry.Value as Dictionary<string, object>;
                    Modules module = stringToModule(entry.Key);
                    Debug.Log("key : " + module);
                    foreach (KeyValuePair<string, object> subEntry in stringObjectDictionary)
                    {
                        Debug.Log("value : " + subEntry.Value);
                        // Values are taken with as string, so a non-string JSON value is stored as
                        // null.
                        targetMatchTable[module].Add(subEntry.Key, subEntry.Value as string);
                    }
                }
            }

            /// <summary>
            /// Linear search of ModuleNames; an unknown name returns None.
            /// </summary>
            private Modules stringToModule(string moduleName)
            {
                for (int i = 0; i < (int)Modules.Max; i++)
                {
                    if (VelraRiaTrackerSetting.ModuleNames[i] == moduleName)
                        return (Modules)i;
                }
                return Modules.None;
            }
        }
    }
}
