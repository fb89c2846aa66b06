/*
 * Gives typed access to the container dialogs' saved settings through ApplicationSettingsBase.
 * Each property reads and writes the base indexer under its own name, and its attributes set the
 * scope and the default text. Default exposes one shared synchronized instance, so every caller
 * works on the same values. The recently used list is created on first read, and the window and
 * column sizes come in parallel Import and Export sets.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties
{
    /// <summary>
    /// User settings of the container dialogs: recently used files, the diff tool, window and column sizes.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access through the indexer from several threads
        /// is serialized; Default hands out this wrapper rather than a bare instance.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// This setting is application scoped, so it has only a getter; the value comes from
        /// configuration and falls back to the text msgres.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("msgres")]
        public string ContainerManagerMsgresDirectory
        {
            get { return (string)this["ContainerManagerMsgresDirectory"]; }
        }

        [UserScopedSetting]
        public StringCollection RecentUsedFiles
        {
            // This setting has no default value, so the indexer can yield null. The getter stores
            // a new empty collection on first read, so callers can add to or clear the result
            // without checking for null.
            get
            {
                if (this["RecentUsedFiles"] == null)
                {
                    this["RecentUsedFiles"] = new StringCollection();
                }

                return (StringCollection)this["RecentUsedFiles"];
            }
        }

        /// <summary>
        /// The default is an empty string until a path is set.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DiffToolPath
        {
            get { return (string)this["DiffToolPath"]; }
            set { this["DiffToolPath"] = value; }
        }

        /// <summary>
        /// The settings provider converts the default text 0 to int, so the unboxing cast in the
        /// getter holds; the same applies to every int setting below.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WindowWidth_Import
        {
            get { return (int)this["WindowWidth_Import"]; }
            set { this["WindowWidth_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WindowHeight_Import
        {
            get { return (int)this["WindowHeight_Import"]; }
            set { this["WindowHeight_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WindowWidth_Export
        {
            get { return (int)this["WindowWidth_Export"]; }
            set { this["WindowWidth_Export"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WindowHeight_Export
        {
            get { return (int)this["WindowHeight_Export"]; }
            set { this["WindowHeight_Export"] = value; }
        }

        /// <summary>
        /// The Import column widths default to Name 200, Operation 110, Category 100 and Path 300;
        /// the Export columns further down repeat the same values.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int ColumnWidth_Name_Import
        {
            get { return (int)this["ColumnWidth_Name_Import"]; }
            set { this["ColumnWidth_Name_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("110")]
        public int ColumnWidth_Operation_Import
        {
            get { return (int)this["ColumnWidth_Operation_Import"]; }
            set { this["ColumnWidth_Operation_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ColumnWidth_Category_Import
        {
            get { return (int)this["ColumnWidth_Category_Import"]; }
            set { this["ColumnWidth_Category_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public int ColumnWidth_Path_Import
        {
            get { return (int)this["ColumnWidth_Path_Import"]; }
            set { this["ColumnWidth_Path_Import"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int ColumnWidth_Name_Export
        {
            get { return (int)this["ColumnWidth_Name_Export"]; }
            set { this["ColumnWidth_Name_Export"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("110")]
        public int ColumnWidth_Operation_Export
        {
            get { return (int)this["ColumnWidth_Operation_Export"]; }
            set { this["ColumnWidth_Operation_Export"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ColumnWidth_Category_Export
        {
            get { return (int)this["ColumnWidth_Category_Export"]; }
            set { this["ColumnWidth_Category_Export"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public int ColumnWidth_Path_Export
        {
            get { return (int)this["ColumnWidth_Path_Export"]; }
            set { this["ColumnWidth_Path_Export"] = value; }
        }
    }
}
