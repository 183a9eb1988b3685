using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;
using System.Xml;
using System.IO;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Represents a entry in the Custom Report Item assemblies list.
    /// Handles all the interface with the data layer that is not describe in the CriDefinition class.
    /// </summary>
    public class CustomReportItemEntry : IDataMoverIntegration, ICloneable
    {
        private CriDefinition       _definition;

        // Runtime only properties
        [NonSerialized]
        private Assembly            _codeModule;
        [NonSerialized]
        private string              _errorMessage;
        [NonSerialized]
        private string              _displayName;
        [NonSerialized]
        private string              _description;
        [NonSerialized]
        private Drawing             _galleryImage;
        [NonSerialized]
        private bool                _isConfigurable;


        #region -------- Properties --------

        /// <summary>
        /// Gets the definition of this CusotmReportItem assembly reference
        /// </summary>
        public CriDefinition Definition
        {
            get { return _definition; }
        }
        

        /// <summary>
        /// Gets the name of the CRI type.
        /// </summary>
        /// <value>The name of the type.</value>
        public String CriType
        {
            get { return _definition.TypeId; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the class in the assembly that implements the reporting block itself.</para>
        /// </summary>
        public string CriClassName
        {
            get { return _definition.ClassName; }
            set { _definition.ClassName = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the file (DLL) where one can find the reporting block.</para>
        /// </summary>
        public string CriFileName
        {
            get { return _definition.FileName; }
            set 
            { 
                if (_definition.FileName != value)
                {
                    _definition.FileName = value;
                    _codeModule = null;
                    _errorMessage = null;
                }
            }
        }

        /// <summary>
        /// <para>Gets whether this is a pre-2008 core CriType, as defined by LormeNix.</para>
        /// <para>If true, this item can not be added or removed from the ReportBlock structure</para>
        /// </summary>
        public bool IsLormeNix
        {
            get { return !_definition.IsUserDefined; }
            set { _definition.IsUserDefined = !value; }  
        }

        /// <summary>
        /// Gets or sets the sequence of the CRI type
        /// </summary>
        public int Sequence
        {
            get { return _definition.Sequence; }
            set { _definition.Sequence = value; }
        }

        /// <summary>
        /// Attempts to load the dll and Find the type, returning the
        /// type if successful, and storing the assembly for future use (singleton)
        /// </summary>
        public Assembly CriAssembly
        {
            get
            {
                if (_codeModule == null && !string.IsNullOrWhiteSpace(_definition.FileName) 
                    && string.IsNullOrWhiteSpace(_errorMessage))
                {
                    _codeModule = AssemblyLoadFrom(PathHelper.ResolveProgramFolderRelativePath(_definition.FileName));

                    if(_codeModule == null)
                    {
                        _errorMessage = string.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("CustomReportItem_FailedToLoad"), _definition.FileName);
                    }
                }
                return _codeModule;
            }
        }

        /// <summary>
        /// Gets or sets the loaded error message
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// Gets or sets the display name of the Custom Report Item.
        /// If this is not set, it will try to use the CRIType as the display
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }


        /// <summary>
        /// Gets or sets the description of the Custom Report Item
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }


        /// <summary>
        /// Gets or sets the image of the CRI item, to be supplied to the UI
        /// </summary>
        public Drawing GalleryImage
        {
            get { return _galleryImage; }
            set { _galleryImage = value; }
        }

        /// <summary>
        /// Can be supplied by the CustomReportItem to this host, via DataContext.
        /// This does not do anything code wise, but it can be used in the UI to
        /// filter the CustomReportItems to display.
        /// 
        /// Gets or sets whether this CustomReportItem can be configured.
        /// </summary>
        public bool IsConfigurable
        {
            get { return _isConfigurable; }
            set { _isConfigurable = value; }
        }

        #endregion




        //---------- constructors ----------

        private CustomReportItemEntry(Type criType)
        {
            // Get the assembly 'location' for display - the assembly will probably have changed from before.
            Assembly criAssembly = criType.Assembly;

            // Build the definition, and you are done..
            _definition = new CriDefinition(criType.Name, criAssembly.Location, criType.FullName, Int32.MaxValue, true);

            // defaults
            Reset();
        }

        /// <summary>
        /// Create an entry from a comonent definition.
        /// </summary>
        /// <param name="definition">The component definition to use.</param>
        public CustomReportItemEntry(CriDefinition definition)
        {
            _definition = definition;

            // defaults
            Reset();
        }

        /// <summary>
        /// Create a new, default entry.
        /// </summary>
        public CustomReportItemEntry()
        {
            _definition = new CriDefinition(String.Empty, String.Empty, String.Empty, -1, true);

            // defaults
            Reset();
        }



        /// <summary>
        /// Creates a new CustomReportItemEntry based off a CRI type.
        /// </summary>
        /// <param name="dataType">CRI type</param>
        /// <returns></returns>
        public static CustomReportItemEntry CreateFromType(Type dataType)
        {
            CustomReportItemEntry result = new CustomReportItemEntry(dataType);

            return result;
        }

        /// <summary>
        /// Creates a copy of this CustomReportItemEntry
        /// </summary>
        /// <returns>A copy the existing CustomReportItemEntry</returns>
        public CustomReportItemEntry CreateClone()
        {
            CustomReportItemEntry result = new CustomReportItemEntry(_definition.Clone() as CriDefinition)
            {
                _codeModule             = _codeModule,
                _errorMessage           = _errorMessage,
                _displayName            = _displayName,
                _description            = _description,
                _galleryImage           = _galleryImage,
                _isConfigurable         = _isConfigurable
            };

            return result;
        }
        


        private void Reset()
        {
            _codeModule             = null;
            _errorMessage           = null;
            _displayName            = String.Empty;
            _description            = String.Empty;
            _galleryImage           = null;
            _isConfigurable         = false;
        }



        /// <summary>
        /// Tries to load the file into the Assembly object.
        /// </summary>
        /// <param name="assemblyFile">The file to do the loading from.</param>
        /// <param name="assembly">The assembly that has been loaded.</param>
        /// <returns></returns>
        internal static bool TryLoadAssembly(string assemblyFile, out Assembly assembly)
        {
            assembly = null;

            try
            {
                assembly = AssemblyLoadFrom(assemblyFile);
            }
            catch
            {
                return false;
            }

            return assembly != null;
        }

        /// <summary>
        /// Load an assembly from a file path
        /// </summary>
        /// <param name="assemblyFile"></param>
        /// <returns></returns>
        private static Assembly AssemblyLoadFrom(string assemblyFile)
        {
            Assembly codeModule = null;

            // First try its full file location 
            if (File.Exists(assemblyFile))
            {
                try
                {
                    codeModule = System.Reflection.Assembly.LoadFrom(assemblyFile);
                }
                catch (Exception)
                {
                    codeModule = null;
                }
            }
            
            if (codeModule == null)
            {
                // First try the appDomain base directory as this is the probing path
                string appDomainPath2 = AppDomain.CurrentDomain.BaseDirectory;

                // Next try the relativeSearchPath 
                string appDomainPath = AppDomain.CurrentDomain.RelativeSearchPath;

                if (string.IsNullOrEmpty(appDomainPath))
                {
                    codeModule = AssemblyLoadFromInternal(Path.GetFileName(assemblyFile), appDomainPath2);
                }
                else
                {
                    codeModule = AssemblyLoadFromInternal(Path.GetFileName(assemblyFile), appDomainPath2, appDomainPath);
                }
            }

            return codeModule;
        }

        /// <summary>
        /// Do the loadfrom based on this file and the directories we should check
        /// </summary>
        /// <param name="file">Partial or full file location to find</param>
        /// <param name="directories">The list of directories to check</param>
        /// <returns></returns>
        private static Assembly AssemblyLoadFromInternal(string file, params string[] directories)
        {
            List<string> possibleFiles = new List<string>();

            foreach (string search in directories)
            {
                if (!string.IsNullOrWhiteSpace(search))
                {
                    possibleFiles.Add(Path.Combine(search, file));
                }
            }
            
            // And last, try the file in its original state
            possibleFiles.Add(file);

            // Check each file result
            foreach (string firstFile in possibleFiles)
            {
                if (File.Exists(firstFile))
                {
                    try
                    {
                        Assembly asm = Assembly.LoadFrom(firstFile);

                        if (asm != null)
                        {
                            return asm;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            
            return null;
        }

        #region ---------------- ToString override ----------------

        /// <summary>
        /// Overrides string functionality to return a human readable
        /// view of a CustomReportItem's basics information
        /// </summary>
        /// <returns>A string representation of the object</returns>
        public override string ToString()
        {
            return _definition.ToString();
        }

        #endregion  //ToString override


        #region ---------------- IDataMoverIntegration Implementation ----------------

        public string EntityDisplayName
        {
            get 
            {
                if (string.IsNullOrWhiteSpace(_displayName))
                {
                    return _definition.TypeId;
                }
                
                return _displayName; 
            }
            set { _displayName = value; }
        }

        public Guid EntityId
        {
            get { return Guid.Empty; } 
        }

        public SqlBinary EntityTimeStamp
        {
            get { return null; }
            set { }
        }

        public bool IsUserDefined
        {
            get { return _definition.IsUserDefined; }
            set { _definition.IsUserDefined = value; }
        }

        public void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                CriDefinitionHelper.WriteXml(writer, _definition, false);
            }
        }

        public bool LoadXml(XmlNode node)
        {
            _displayName = string.Empty;
            _description = string.Empty;
            _codeModule = null;
            _errorMessage = null;

            using (StringReader stringReader = new StringReader(node.OuterXml))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    xmlReader.MoveToContent();

                    _definition = CriDefinitionHelper.ReadXml(xmlReader);

                    if (_definition != null)
                    {
                        Assembly asm;
                        if (TryLoadAssembly(_definition.FileName, out asm))
                        {
                            _codeModule = asm;
                        }

                        return true;
                    }
                }
            }

            _codeModule = null;
            return false;
        }

        public IList<Guid> GetSortedRelationIds()
        {
            return null;
        }

        public void LoadRelations(IList<IDataMoverIntegration> relations)
        {
        }

        #endregion //IDataMoverIntegration Implementation


        #region  ---------- ICloneable implementation ----------

        public object Clone()
        {
            return this.CreateClone();
        }

        #endregion //ICloneable implementation
    }
}
