/*
 * Reads, caches, rewrites and validates application settings stored as key/value rows through the
 * DAL layer, with each recognised key addressed by the MainConfigKey enum. GetByKeyAsEnum reads a
 * row once and keeps it in one of eighteen static fields, and UpdateValue writes to storage and
 * then puts the written object in the same field, so later reads skip the DAL.
 * ValidateStoredValues first runs ReplaceSpecialFolders and ReplaceUnencryptedValues, which
 * rewrite stored values through UpdateValue, and then checks every row with ValidateKeyValue.
 * ClearCachedValues empties the static fields so the next read goes back to storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DAL;
using Cylerio.CommonLibrary.Extensions;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using DTO.Enums;

namespace BL
{
    public static class MainConfiguration
    {
        /// <summary>
        /// Per-key cache shared by GetByKeyAsEnum, UpdateValue and ClearCachedValues; a null field
        /// means the key has not been read yet (or was cleared), and only these eighteen keys are
        /// cached, so any other MainConfigKey value is read from the DAL on every call.
        /// </summary>
        static DTO.MainConfiguration _mcPublicationDirectory;
        static DTO.MainConfiguration _mcCacheDirectory;
        static DTO.MainConfiguration _mcExportDirectory;
        static DTO.MainConfiguration _mcDisplayAuthenticationSettings;
        static DTO.MainConfiguration _mcDisplayProxySettings;
        static DTO.MainConfiguration _mcJobChangePollingInterval;
        static DTO.MainConfiguration _mcDatabaseVersion;
        static DTO.MainConfiguration _mcFilters;
        static DTO.MainConfiguration _mcSourceReadTimeOut;
        static DTO.MainConfiguration _mcMaxLogSize;
        static DTO.MainConfiguration _mcCacheExpiringTime;
        static DTO.MainConfiguration _mcTwitterConsumerKey;
        static DTO.MainConfiguration _mcTwitterConsumerSecret;
        static DTO.MainConfiguration _mcConsumptionKey;
        static DTO.MainConfiguration _mcConsumptionEnabled;
        static DTO.MainConfiguration _mcInternetCacheDirectory;
        static DTO.MainConfiguration _mcFacebookUrl;
        static DTO.MainConfiguration _mcChromiumLocation;


        /// <summary>
        ///  Gets a MainConfiguration by key.
        /// </summary>
        public static DTO.MainConfiguration GetByKeyAsEnum(MainConfigKey key)
        {
            // Cache hit: the stored object itself is returned, so a caller that changes its Value
            // changes what every later caller sees until UpdateValue or ClearCachedValues replaces
            // it.
            if (key == MainConfigKey.CacheDirectory && _mcCacheDirectory != null)
                return _mcCacheDirectory;
            if (key == MainConfigKey.CacheExpiringTime && _mcCacheExpiringTime != null)
                return _mcCacheExpiringTime;
            if (key == MainConfigKey.DatabaseVersion && _mcDatabaseVersion != null)
                return _mcDatabaseVersion;
            if (key == MainConfigKey.DisplayAuthenticationSettings && _mcDisplayAuthenticationSettings != null)
                return _mcDisplayAuthenticationSettings;
            if (key == MainConfigKey.DisplayProxySettings && _mcDisplayProxySettings != null)
                return _mcDisplayProxySettings;
            if (key == MainConfigKey.ExportDirectory && _mcExportDirectory != null)
                return _mcExportDirectory;
            if (key == MainConfigKey.Filters && _mcFilters != null)
                return _mcFilters;
            if (key == MainConfigKey.JobChangePollingInterval && _mcJobChangePollingInterval != null)
                return _mcJobChangePollingInterval;
            if (key == MainConfigKey.MaxLogSize && _mcMaxLogSize != null)
                return _mcMaxLogSize;
            if (key == MainConfigKey.PublicationDirectory && _mcPublicationDirectory != null)
                return _mcPublicationDirectory;
            if (key == MainConfigKey.SourceReadTimeOut && _mcSourceReadTimeOut != null)
                return _mcSourceReadTimeOut;
            if (key == MainConfigKey.TwitterConsumerKey && _mcTwitterConsumerKey != null)
                return _mcTwitterConsumerKey;
            if (key == MainConfigKey.TwitterConsumerSecret && _mcTwitterConsumerSecret != null)
                return _mcTwitterConsumerSecret;
            if (key == MainConfigKey.ConsumptionEnabled && _mcConsumptionEnabled != null)
                return _mcConsumptionEnabled;
            if (key == MainConfigKey.ConsumptionKey && _mcConsumptionKey != null)
                return _mcConsumptionKey;
            if (key == MainConfigKey.InternetCacheDirectory && _mcInternetCacheDirectory != null)
                return _mcInternetCacheDirectory;
            if (key == MainConfigKey.FacebookUrl && _mcFacebookUrl != null)
                return _mcFacebookUrl;
            if (key == MainConfigKey.ChromiumLocation && _mcChromiumLocation != null)
                return _mcChromiumLocation;

            // Only these two keys pass a fallback to the DAL read; every other key passes null as
            // the default.
            string defaultValue = null;
            // 1439999 is the largest value ValidateKeyValue accepts for this key, read as minutes:
            // 999 days × 1440 + 23 × 60 + 59 = 1439999, shown as 999:23:59.
            if (key == DTO.Enums.MainConfigKey.CacheExpiringTime)
                defaultValue = "1439999";
            // -1 is the lowest value ValidateKeyValue accepts for MaxLogSize, so the fallback
            // passes validation.
            if (key == DTO.Enums.MainConfigKey.MaxLogSize)
                defaultValue = "-1";

            // The enum name is the stored key string, so the lookup depends on the row's key
            // matching the enum member's name.
            var result = DAL.MainConfiguration.GetByKey(key.ToString(), defaultValue);

            // Stores the fresh result in the key's field; if the result is null the field stays
            // null and the next call reads from the DAL again.
            if (key == MainConfigKey.CacheDirectory)
                _mcCacheDirectory = result;
            else if (key == MainConfigKey.CacheExpiringTime)
                _mcCacheExpiringTime = result;
            else if (key == MainConfigKey.DatabaseVersion)
                _mcDatabaseVersion = result;
            else if (key == MainConfigKey.DisplayAuthenticationSettings)
                _mcDisplayAuthenticationSettings = result;
            else if (key == MainConfigKey.DisplayProxySettings)
                _mcDisplayProxySettings = result;
            else if (key == MainConfigKey.ExportDirectory)
                _mcExportDirectory = result;
            else if (key == MainConfigKey.Filters)
                _mcFilters = result;
            else if (key == MainConfigKey.JobChangePollingInterval)
                _mcJobChangePollingInterval = result;
            else if (key == MainConfigKey.MaxLogSize)
                _mcMaxLogSize = result;
            else if (key == MainConfigKey.PublicationDirectory)
                _mcPublicationDirectory = result;
            else if (key == MainConfigKey.SourceReadTimeOut)
                _mcSourceReadTimeOut = result;
            else if (key == MainConfigKey.TwitterConsumerKey)
                _mcTwitterConsumerKey = result;
            else if (key == MainConfigKey.TwitterConsumerSecret)
                _mcTwitterConsumerSecret = result;
            else if (key == MainConfigKey.ConsumptionEnabled)
                _mcConsumptionEnabled = result;
            else if (key == MainConfigKey.ConsumptionKey)
                _mcConsumptionKey = result;
            else if (key == MainConfigKey.InternetCacheDirectory)
                _mcInternetCacheDirectory = result;
            else if (key == MainConfigKey.FacebookUrl)
                _mcFacebookUrl = result;
            else if (key == MainConfigKey.ChromiumLocation)
                _mcChromiumLocation = result;

            return result;
        }

        /// <summary>
        ///  Checks the stored values of MainConfiguration to see if they are valid
        /// </summary>
        public static string ValidateStoredValues()
        {
            // Collects one line per problem; an empty string means nothing was found.
            StringBuilder message = new StringBuilder();

            // Rewriting runs before the checks so directory values with tokens are expanded before
            // Directory.Exists tests them; a failure here is reported and validation still goes
            // on.
            try
            {
                MainConfiguration.ReplaceSpecialFolders();
                MainConfiguration.ReplaceUnencryptedValues();
            }
            catch (Exception ex)
            {
                message.AppendLine("Unable to handle special values in MainConfiguration: " + ex.Message);
            }

            try
            {
                // Reads every stored row, including keys the enum does not know.
                foreach (DTO.MainConfiguration mainConfiguration in MainConfiguration.GetAll())
                {
                    MainConfigKey mainConfigKey;
                    // Case-sensitive parse here, while ValidateKeyValue ignores case; a row whose
                    // key differs from the enum name only in case is reported as unknown here and
                    // never reaches ValidateKeyValue.
                    if (!Enum.TryParse(mainConfiguration.Key, out mainConfigKey))
                    {
                        message.AppendLine("Unknown key in MainConfiguration: " + mainConfiguration.Key);
                        continue;
                    }

                    // An exception from ValidateKeyValue (its default branch, or a non-numeric
                    // ServiceConnectTimestamp) reaches the outer catch, so the remaining rows go
                    // unchecked.
                    string resultMessage = MainConfiguration.ValidateKeyValue(mainConfiguration);

                    if (!resultMessage.IsNullOrBlanc())
                        message.AppendLine(resultMessage);
                }

            }
            catch (Exception ex)
            {
                message.AppendLine("Error reading MainConfiguration: " + ex.Message);
            }

            return message.ToString();
        }

        /// <summary>
        /// Encrypts any value that is flagged as encrypted but still carries the "np$" prefix, then
        /// saves it.
        /// </summary>
        public static void ReplaceUnencryptedValues()
        {
            const string password = "ENCRYPTION_KEY_PLACEHOLDER";

            foreach (var mainConfig in GetAll())
            {
                // Only rows flagged Encrypted are touched, and the prefix is what separates a
                // plain value from one already encrypted.
                if (mainConfig.Encrypted && mainConfig.Value.StartsWith("np$"))
                {
                    // Drops the three-character prefix so only the plain text is encrypted.
                    var val = mainConfig.Value.Substring(3);
                    mainConfig.Value = val.Encrypted(password);
                    // Saving through UpdateValue also refreshes the cached copy of a cached key.
                    MainConfiguration.UpdateValue(mainConfig);
                }
            }
        }

        /// <summary>
        /// Expands the [INSTALLPATH] and [COMMONAPPDATA] tokens in four directory settings and
        /// saves each expanded value.
        /// </summary>
        public static void ReplaceSpecialFolders()
        {
            //Handle special tokens that are stored in some main configuration values
            MainConfigKey[] configKeys = new MainConfigKey[] { MainConfigKey.CacheDirectory, MainConfigKey.ExportDirectory, MainConfigKey.Filters, MainConfigKey.PublicationDirectory };

            foreach (MainConfigKey key in configKeys)
            {
                // Goes through the cache, so the object changed below is the same one other
                // callers hold for this key.
                DTO.MainConfiguration mainConfig = MainConfiguration.GetByKeyAsEnum(key);

                // Each token is replaced and saved separately, so a value holding both tokens is
                // written twice.
                if (mainConfig.Value.Contains("[INSTALLPATH]"))
                {
                    // Directory of the running executable, not of this library: GetEntryAssembly
                    // gives the process's entry assembly and GetDirectoryName strips the file
                    // name.
                    string installPath = Assembly.GetEntryAssembly().Location;
                    installPath = Path.GetDirectoryName(installPath);
                    mainConfig.Value = mainConfig.Value.Replace("[INSTALLPATH]", installPath);
                    MainConfiguration.UpdateValue(mainConfig);
                }

                if (mainConfig.Value.Contains("[COMMONAPPDATA]"))
                {
                    // Machine-wide application data folder, e.g. C:\ProgramData on current
                    // Windows.
                    string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    mainConfig.Value = mainConfig.Value.Replace("[COMMONAPPDATA]", appDataPath);
                    MainConfiguration.UpdateValue(mainConfig);
                }
            }
        }

        /// <summary>
        /// Validate the value, or the value in mainConfiguration if no value is sent
        /// </summary> 
        public static string ValidateKeyValue(DTO.MainConfiguration mainConfiguration, string value = null)
        {
            // Empty result means the value is valid; otherwise one message describes the problem.
            string message = "";
            // Passing a value lets a caller check a candidate before saving it; without one the
            // stored value is checked.
            if (value == null)
                value = mainConfiguration.Value;

            MainConfigKey mainConfigKey;
            // Unlike ValidateStoredValues and GetAllKnown, this parse ignores case, so
            // "cachedirectory" is accepted.
            if (!Enum.TryParse(mainConfiguration.Key, true, out mainConfigKey))
                return "Invalid key: " + mainConfiguration.Key;

            switch (mainConfigKey)
            {
                // Directory keys only check that the folder exists now; Directory.Exists returns
                // false for null, empty or malformed paths, so those get the message too.
                case MainConfigKey.CacheDirectory:
                    if (!Directory.Exists(value))
                        message = "Cache directory is invalid.";
                    break;

                case MainConfigKey.CacheExpiringTime:
                    int okCacheValue;
                    // Value is minutes from 0 to 1439999, e.g. 1440 is one day (001:00:00) and
                    // 1440000 would be 1000 days, which is rejected.
                    if (!int.TryParse(value, out okCacheValue) || okCacheValue < 0 || okCacheValue >= 1440000)
                        message = "Cache expiring time is invalid: must be 000:00:00 to 999:23:59";
                    break;

                case MainConfigKey.ExportDirectory:
                    if (!Directory.Exists(value))
                        message = "Export directory is invalid.";
                    break;

                case MainConfigKey.Filters:
                    if (!Directory.Exists(value))
                        message = "Filters directory is invalid.";
                    break;

                case MainConfigKey.JobChangeCount:
                    int count;
                    // Zero is allowed here, unlike the polling interval and read timeout below,
                    // which need at least 1.
                    if (!int.TryParse(value, out count) || count < 0)
                        message = "Job change count is invalid. Must be 0 or > 0.";
                    break;

                case MainConfigKey.JobChangePollingInterval:
                    int pollingInterval;
                    if (!int.TryParse(value, out pollingInterval) || pollingInterval < 1)
                        message = "Job change polling interval is invalid. Must be > 0.";
                    break;

                case MainConfigKey.PublicationDirectory:
                    if (!Directory.Exists(value))
                        message = "Publication directory is invalid.";
                    break;

                case MainConfigKey.SourceReadTimeOut:
                    int okCount;
                    if (!int.TryParse(value, out okCount) || okCount < 1)
                        message = "Source read timeout default is invalid. Must be > 0.";
                    break;

                case MainConfigKey.MaxLogSize:
                    int maxOfLogData;
                    // -1 is allowed alongside 0 and positive sizes; -1 is also the default
                    // GetByKeyAsEnum passes for this key.
                    if (!int.TryParse(value, out maxOfLogData) || maxOfLogData < -1)
                        message = "Maximum size of logdata is invalid. Must be -1, 0 or > 0.";
                    break;

                case MainConfigKey.TwitterConsumerKey:
                    // IsNullOrBlanc is a Cylerio extension; from its use, null and blank values
                    // produce the message.
                    if (value.IsNullOrBlanc())
                        message = "Twitter consumer key is empty.";
                    break;

                case MainConfigKey.TwitterConsumerSecret:
                    if (value.IsNullOrBlanc())
                        message = "Twitter consumer secret is empty.";
                    break;

                case MainConfigKey.ServiceConnectTimestamp:
                    // Convert.ToInt64 returns 0 for null but throws on non-numeric text, so such a
                    // value raises instead of producing a message.
                    if (Convert.ToInt64(value) < 0)
                        message = "Service Connect Timestamp is invalid. Must be 0 or > 0.";
                    break;

                case MainConfigKey.FacebookUrl:
                    if (value.IsNullOrBlanc())
                        message = "Facebook Url key is empty.";
                    break;


                // Keys listed here are known and accepted with any value.
                case MainConfigKey.DatabaseVersion:
                case MainConfigKey.DisplayAuthenticationSettings:
                case MainConfigKey.DisplayProxySettings:
                case MainConfigKey.ConsumptionEnabled:
                case MainConfigKey.ConsumptionKey:
                case MainConfigKey.InternetCacheDirectory:
                case MainConfigKey.ChromiumLocation:
                case MainConfigKey.WidgetApiKey:
                    break;

                // Any enum member not listed above lands here and throws instead of returning a
                // message; adding a member to MainConfigKey needs a case here or
                // ValidateStoredValues will hit this for a stored row with that key.
                default:
                    throw new ApplicationException("Invalid key");
            }

            return message;
        }

        /// <summary>
        /// Read all MainConfigurations stored in database, for any keys.
        /// </summary>
        public static List<DTO.MainConfiguration> GetAll()
        {
            // Bypasses the per-key cache and reads from the DAL on every call.
            return DAL.MainConfiguration.GetAll();
        }

        /// <summary>
        /// Read all known MainConfigurations stored in database, for known keys
        /// </summary>
        public static List<DTO.MainConfiguration> GetAllKnown()
        {
            // Only needed as the out target for TryParse; its value is discarded.
            DTO.Enums.MainConfigKey mcKey;
            // Case-sensitive filter, so rows whose key differs from an enum name only in case are
            // left out.
            return DAL.MainConfiguration.GetAll().FindAll(m => Enum.TryParse(m.Key, out mcKey));
        }

        /// <summary>
        /// Update the value of a main configuration. Make sure that the MainConfiguration object is valid before sending it to this method.
        /// </summary>
        public static void UpdateValue(DTO.MainConfiguration mainConfiguration)
        {
            // Writes to storage first; if that throws, the cache keeps its previous object.
            DAL.MainConfiguration.UpdateValue(mainConfiguration);

            // Exact, case-sensitive match against the enum name; a key that matches no cached
            // field is saved but not cached.
            if (mainConfiguration.Key == DTO.Enums.MainConfigKey.CacheDirectory.ToString())
                _mcCacheDirectory = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.CacheExpiringTime.ToString())
                _mcCacheExpiringTime = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.DatabaseVersion.ToString())
                _mcDatabaseVersion = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.DisplayAuthenticationSettings.ToString())
                _mcDisplayAuthenticationSettings = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.DisplayProxySettings.ToString())
                _mcDisplayProxySettings = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.ExportDirectory.ToString())
                _mcExportDirectory = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.Filters.ToString())
                _mcFilters = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.JobChangePollingInterval.ToString())
                _mcJobChangePollingInterval = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.MaxLogSize.ToString())
                _mcMaxLogSize = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.PublicationDirectory.ToString())
                _mcPublicationDirectory = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.SourceReadTimeOut.ToString())
                _mcSourceReadTimeOut = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.TwitterConsumerKey.ToString())
                _mcTwitterConsumerKey = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.TwitterConsumerSecret.ToString())
                _mcTwitterConsumerSecret = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.ConsumptionEnabled.ToString())
                _mcConsumptionEnabled = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.ConsumptionKey.ToString())
                _mcConsumptionKey = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.InternetCacheDirectory.ToString())
                _mcInternetCacheDirectory = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.FacebookUrl.ToString())
                _mcFacebookUrl = mainConfiguration;
            else if (mainConfiguration.Key == DTO.Enums.MainConfigKey.ChromiumLocation.ToString())
                _mcChromiumLocation = mainConfiguration;

        }
        /// <summary>
        /// After this, each GetByKeyAsEnum call reads its key from the DAL once more and caches it
        /// again, which picks up values changed in storage by other means.
        /// </summary>
        public static void ClearCachedValues()
        {
            _mcPublicationDirectory = null;
            _mcCacheDirectory = null;
            _mcExportDirectory = null;
            _mcDisplayAuthenticationSettings = null;
            _mcDisplayProxySettings = null;
            _mcJobChangePollingInterval = null;
            _mcDatabaseVersion = null;
            _mcFilters = null;
            _mcSourceReadTimeOut = null;
            _mcMaxLogSize = null;
            _mcCacheExpiringTime = null;
            _mcTwitterConsumerKey = null;
            _mcTwitterConsumerSecret = null;
            _mcConsumptionEnabled = null;
            _mcConsumptionKey = null;
            _mcInternetCacheDirectory = null;
            _mcFacebookUrl = null;
            _mcChromiumLocation = null;
        }
    }
}
