/*
 * Shows a copy of a DataMoverCommandSpecifics in the property grid, with the MDMF and MDMT paths
 * as file pickers placed just after the member sort the parent passes in. Each setter stores the
 * picked path relative to the configured programs folder and then calls the change callback, so
 * the owning command view can report the edit upward. Category name and category sort come from
 * the base class through the dynamic hint attributes.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand.DataMoverCommand
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Linq;
    using System.Windows.Forms.Design;
    using LormeNix.Configuration;
    using LormeNix.DisplayProperties;
    using LormeNix.Foundation.IO;
    using Daldaren.LocalizedStrings;
    using Daldaren.Shared.DisplayProperties;

	public class DisplayDataMoverCommandSpecifics : DisplayUserDefinedCommandSpecifics
	{
        /// <summary>
        /// Gets the data properties as DataMoverCommandSpecifics
        /// </summary>
        private DataMoverCommandSpecifics Properties
        {
            get
            {
                // The cast yields null for any other specifics type, but the constructor only
                // accepts DataMoverCommandSpecifics, so it always succeeds here.
                return ContainedProperties as DataMoverCommandSpecifics;
            }
        }

        private int MDMFSort
        {
            get
            {
                // Sorts step up by ten from MemberSort; with the 40 that
                // DisplayUserDefinedCommandInfo passes, MDMF sorts at 50 and MDMT at 60.
                return MemberSort + 10;
            }
        }

        private int MDMTSort
        {
            get
            {
                return MDMFSort + 10;
            }
        }

        public DisplayDataMoverCommandSpecifics(DataMoverCommandSpecifics props, String category, int categorySort, int memberSort, DisplayPropertiesChangedCallback changedNotification) : base(props, category, categorySort, memberSort, changedNotification)
        {
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(Strings.ID.UD_Actions_DataMover_Specifics);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.UD_Actions_DataMover_Specifics);
            }
        }

        /// <summary>
        /// These hints name CategoryName, CategorySort and MDMFSort by string, so those properties
        /// must keep these names.
        /// </summary>
        [LocDisplayName(Strings.ID.UD_Actions_MDMF_Path)]
        [LocDescription(Strings.ID.UD_Actions_MDMF_Path_Tip)]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [Editor(typeof(FilePathEditor), typeof(UITypeEditor))]
        [DynamicSortHint("MDMFSort")]
        [RefreshProperties(RefreshProperties.All)]
        public FilePathPicker DisplayMDMFFile
        {
            get
            {
                // Each read builds a new picker from the stored path and a localized browse tip;
                // edits come back through the setter, not by changing this picker.
                return new FilePathPicker(Properties.MDMFFile, Strings.Text(Strings.ID.UD_Actions_MDMF_Browse_Tip));
            }

            set
            {
                // The picked path is made relative to the programs configuration folder before it
                // is stored.
                Properties.MDMFFile = GetRelativePathToPrograms(value.FileName);
                // The callback is optional; without it the edit is stored but not reported.
                if (ChangedPropertyNotification != null)
                {
                    ChangedPropertyNotification(this);
                }
            }
        }

        [LocDisplayName(Strings.ID.UD_Actions_MDMT_Path)]
        [LocDescription(Strings.ID.UD_Actions_MDMT_Path_Tip)]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [Editor(typeof(FilePathEditor), typeof(UITypeEditor))]
        [DynamicSortHint("MDMTSort")]
        [RefreshProperties(RefreshProperties.All)]
        public FilePathPicker DisplayMDMTFile
        {
            get
            {
                // Same pattern as the MDMF picker, with its own browse tip.
                return new FilePathPicker(Properties.MDMTFile, Strings.Text(Strings.ID.UD_Actions_MDMT_Browse_Tip));
            }

            set
            {
                // Stored relative to the programs folder, like the MDMF path.
                Properties.MDMTFile = GetRelativePathToPrograms(value.FileName);
                if (ChangedPropertyNotification != null)
                {
                    ChangedPropertyNotification(this);
                }
            }
        }

        private String GetRelativePathToPrograms(String path)
        {
            // Looks up the programs folder from the configuration singleton on every call.
            ConfigLibrary configLibrary = ConfigLibrary.Instance;
            ConfigAreaEnum configArea = ConfigAreaEnum.CONFIGAREA_PROGRAMS;
            string folder = configLibrary.GetConfigurationPath(configArea, null);
            return PathHelper.ConvertAbsoluteToRelative(path, folder);
        }
    }
}
