using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System;
using System.IO;

namespace LormeNix.Aegis.TransferCenterPlugin
{
    // This class encapsulates the data related to a resource file.
    internal sealed class ResourceInfo
    {
        private string _fileName = string.Empty;
        private bool _isSelected = false;

        private string _name = string.Empty;
        private string _extension = string.Empty;

        public ResourceInfo()
        {
            // ***INTENTIONALLY LEFT BLANK***
        }

        public ResourceInfo(string fileName)
        {
            // An empty name is rejected with the null-argument exception as well, since there is
            // no name or extension to derive from it.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            this._fileName = fileName;
            _name = Path.GetFileNameWithoutExtension(fileName);
            _extension = Path.GetExtension(fileName);
            // The dot is removed so the extension displays as, for example, "pdf" for "plan.pdf".
            // A name without an extension gives an empty string.
            _extension = _extension.TrimStart(new char[] { '.' });
        }

        // This property is excluded from display in the property grid control.
        [System.ComponentModel.Browsable(false)]
        public string FileName
        {
            // Setting FileName does not recompute Name or Extension; only the constructor derives
            // them from the file name.
            get { return _fileName; }
            // Null is stored as an empty string, so readers of these properties never see null.
            set { _fileName = value ?? string.Empty; }
        }

        /// <summary>
        /// Display order places the selection box first, then Name and Extension, in the property
        /// grid.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Order = 1)]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        // This property is marked readonly so that the related control in the user interface, the text box,
        // will not be enabled for input.
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resources), Name = "ResourceInfo_Name", Description = "ResourceInfo_Name_Description", Order = 2)]
        [System.ComponentModel.ReadOnly(true)]
        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        // This property is marked readonly so that the related control in the user interface, the text box,
        // will not be enabled for input.
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resources), Name = "ResourceInfo_Extension", Description = "ResourceInfo_Extension_Description", Order = 3)]
        [System.ComponentModel.ReadOnly(true)]
        public string Extension
        {
            get { return _extension; }
            set { _extension = value ?? string.Empty; }
        }
    }
}
