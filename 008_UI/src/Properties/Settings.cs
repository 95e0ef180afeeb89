/*
 * Keeps window and splitter layout per user as plain strings in the .NET application settings
 * store. Each property reads and writes the base indexer under its own name, and the one shared
 * instance is reached through Default. Values set here are written to disk only when Save is
 * called on that instance.
 */
using System.Configuration;

namespace UI.Properties
{
    /// <summary>
    /// Per-user window geometry ("X|Y|Width|Height|WindowState", splitter positions and panel
    /// sizes) that the forms restore on load and store on close.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized; every caller shares this one wrapper.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Forms use Default rather than constructing Settings, which keeps a single in-memory copy
        /// of the values.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// UserScopedSetting keeps the value per user and lets it be written. The empty default
        /// means a user without stored geometry reads "" rather than null.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormMain
        {
            // The key must equal the property name; the indexer throws
            // SettingsPropertyNotFoundException for a name with no matching property.
            get { return (string)this["GeometryFormMain"]; }
            set { this["GeometryFormMain"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccTreeJob
        {
            get { return (string)this["GeometrySccTreeJob"]; }
            set { this["GeometrySccTreeJob"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccDiagramDetails
        {
            get { return (string)this["GeometrySccDiagramDetails"]; }
            set { this["GeometrySccDiagramDetails"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccJobOrTf
        {
            get { return (string)this["GeometrySccJobOrTf"]; }
            set { this["GeometrySccJobOrTf"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccTfSourcesAndFilters
        {
            get { return (string)this["GeometrySccTfSourcesAndFilters"]; }
            set { this["GeometrySccTfSourcesAndFilters"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccTfDetailsTriggers
        {
            get { return (string)this["GeometrySccTfDetailsTriggers"]; }
            set { this["GeometrySccTfDetailsTriggers"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometrySccSourcesFilters
        {
            get { return (string)this["GeometrySccSourcesFilters"]; }
            set { this["GeometrySccSourcesFilters"] = value; }
        }

        /// <summary>
        /// Each entry has its own key, so storing one panel's or form's geometry leaves every other
        /// entry as it was.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryDockPanelRtbResults
        {
            get { return (string)this["GeometryDockPanelRtbResults"]; }
            set { this["GeometryDockPanelRtbResults"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormPicturePreview
        {
            get { return (string)this["GeometryFormPicturePreview"]; }
            set { this["GeometryFormPicturePreview"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormTextEditor
        {
            get { return (string)this["GeometryFormTextEditor"]; }
            set { this["GeometryFormTextEditor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormImport
        {
            get { return (string)this["GeometryFormImport"]; }
            set { this["GeometryFormImport"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormFacebookSettings
        {
            get { return (string)this["GeometryFormFacebookSettings"]; }
            set { this["GeometryFormFacebookSettings"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormNewsfeedServerImport
        {
            get { return (string)this["GeometryFormNewsfeedServerImport"]; }
            set { this["GeometryFormNewsfeedServerImport"] = value; }
        }

        /// <summary>
        /// A new form gets its own property of this shape; existing users start with the empty
        /// default for it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string GeometryFormEventLogViewer
        {
            get { return (string)this["GeometryFormEventLogViewer"]; }
            set { this["GeometryFormEventLogViewer"] = value; }
        }
    }
}
