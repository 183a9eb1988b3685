using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.TalmeRa.WebIntegration;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What the import file dialog opens from TalmeRa: the service, the file types to offer (each
    /// a name and its extensions) with the one chosen first, the attachment type, the caption and
    /// the open button's text (part 033's open dialog).
    /// </summary>
    public class DordatixImportFileDialogProperties : PropertiesBase
    {
        public IBCCIntegrationService BccService { get; set; }

        public Dictionary<string, List<string>> FileTypeMap { get; set; }

        public string DefaultFileType { get; set; }

        public BCCLocationAttachmentType AttachementType { get; set; }

        public string TitleText { get; set; }

        public string ButtonText { get; set; }

        /// <summary>
        /// The downloaded file the dialog opened; empty until one is.
        /// </summary>
        public string FilePath { get; set; }

        public override void InitializeDefaultValues()
        {
            BccService = null;
            FileTypeMap = new Dictionary<string, List<string>>();
            DefaultFileType = string.Empty;
            AttachementType = BCCLocationAttachmentType.MmdlAttachment;
            TitleText = string.Empty;
            ButtonText = string.Empty;
            FilePath = string.Empty;
        }
    }

    /// <summary>
    /// The import file dialog's properties; the dialog writes the opened file's path back here.
    /// </summary>
    public class DisplayDordatixImportFileDialogProperties : DisplayPropertiesBase
    {
        private readonly DordatixImportFileDialogProperties _properties;

        public DisplayDordatixImportFileDialogProperties(DordatixImportFileDialogProperties properties)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
        }

        [Browsable(false)]
        public DordatixImportFileDialogProperties ContainedProperties
        {
            get { return _properties; }
        }

        [ReadOnly(true)]
        public string FilePath
        {
            get { return _properties.FilePath; }
            set { _properties.FilePath = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
