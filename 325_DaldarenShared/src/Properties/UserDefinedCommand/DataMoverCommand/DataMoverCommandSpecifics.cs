/*
 * Holds the two file paths a data-mover command needs, an MDMF path and an MDMT path, and supplies
 * the copy, validation, serialization and display hooks that the user-defined command base class
 * requires. Serialization writes a version number and then both paths by name through a helper,
 * and the serialization constructor reads the paths back under the same keys. The grid view comes
 * from DisplayDataMoverCommandSpecifics, which works on its own copy made through Copy.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand.DataMoverCommand
{
    using System;
    using System.Runtime.Serialization;
    using System.Text;
    using LormeNix.DisplayProperties;
    using LormeNix.Foundation.Settings.SerializationHelper;
    using Daldaren.Interfaces;
    using Daldaren.Serialization;

    [Serializable]
    public class DataMoverCommandSpecifics : UserDefinedCommandSpecifics, IPersist, ISerializable
    {
        /// <summary>
        /// Written under "serializationVersion" ahead of the two paths, so stored data carries a
        /// format number.
        /// </summary>
        private const int SerializationVersion = 100;

        private String _mdmfFile;
        private String _mdmtFile;

        public String MDMFFile
        {
            get
            {
                return _mdmfFile;
            }

            set
            {
                _mdmfFile = value;
            }
        }

        public String MDMTFile
        {
            get
            {
                return _mdmtFile;
            }

            set
            {
                _mdmtFile = value;
            }
        }

        /// <summary>
        /// Indicates whether the Specifics are valid, useful for checking if userdefined actions are valid before saving.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Only the MDMF path decides validity; the MDMT path may be blank. For example
                // ("a.mdmf", "") is valid, while ("", "b.mdmt") is not.
                return String.IsNullOrWhiteSpace(_mdmfFile) == false;
            }
        }

        public DataMoverCommandSpecifics(String mdmfFile, String mdmtFile)
        {
            _mdmfFile = mdmfFile;
            _mdmtFile = mdmtFile;
        }

        /// <summary>
        /// Copy constructor; the paths are immutable strings, so sharing them gives the copy the
        /// same values as separate strings would.
        /// </summary>
        public DataMoverCommandSpecifics(DataMoverCommandSpecifics dataMoverCommandSpecifics)
        {
            _mdmfFile = dataMoverCommandSpecifics._mdmfFile;
            _mdmtFile = dataMoverCommandSpecifics._mdmtFile;
        }

        public DataMoverCommandSpecifics()
        {
            _mdmfFile = String.Empty;
            _mdmtFile = String.Empty;
        }

        /// <summary>
        /// Calls the parameterless base constructor, so only the two named values are read here;
        /// the keys must match the ones GetObjectData writes.
        /// </summary>
        public DataMoverCommandSpecifics(SerializationInfo info, StreamingContext context)
            : base()
        {
            NameValueSerializationHelper helper = new NameValueSerializationHelper(info);
            _mdmfFile = helper.GetString("mdmfFile");
            _mdmtFile = helper.GetString("mdmtFile");
        }

        /// <summary>
        /// Declared with new, so it hides the base method rather than overriding it; because this
        /// class lists ISerializable itself, the interface maps to this method when serializing.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("serializationVersion", SerializationVersion);
            NameValueSerializationHelper helper = new NameValueSerializationHelper(info);
            helper.SetValue("mdmfFile", _mdmfFile);
            helper.SetValue("mdmtFile", _mdmtFile);
        }

        /// <summary>
        /// Creates a copy of the data mover specific object.
        /// </summary>
        /// <returns>The copy of the object.</returns>
        public override UserDefinedCommandSpecifics Copy()
        {
            // Builds a fresh instance from the two paths; the display base class calls this so
            // grid edits act on a separate object.
            return new DataMoverCommandSpecifics(_mdmfFile, _mdmtFile);
        }

        public override DisplayUserDefinedCommandSpecifics DisplayProperties(String category, int categorySort, int memberSort, DisplayPropertiesBase.DisplayPropertiesChangedCallback changedNotification)
        {
            return new DisplayDataMoverCommandSpecifics(this, category, categorySort, memberSort, changedNotification);
        }

        /// <summary>
        /// Resets both paths to empty, which leaves IsValid false.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _mdmfFile = String.Empty;
            _mdmtFile = String.Empty;
        }
    }
}
