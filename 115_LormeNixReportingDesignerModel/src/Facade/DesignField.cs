using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    ///<summary>
    /// Design-time wrapper for a Field of a particular dataset (a single object of the set)
    ///</summary>
    [Serializable]
    public class DesignField : BaseDesignItem
    {
        #region Fields (4)

        private Field _rdlField;
        private DesignExpression _value;

        private string _description;
         private string _displayName; 

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// The same parent is passed on to every field by DesignFields, so fields hang off the
        /// dataset-level item.
        /// </summary>
        internal DesignField(BaseDesignItem parent, Field rdlField)
            : base(parent, rdlField)
        {
            _rdlField = rdlField;
            if (_rdlField.Value == null)
            {
                // A field with no value gets an empty untyped expression, so Value is never null
                // afterwards.
                _rdlField.Value = CreateRDLExpression(ExpressionType.Variant);
            }
            _value = new DesignExpression(this, _rdlField.Value);

            // Display name and description are copied once from the column when the field is
            // built; later column changes are not reflected.
            if (_rdlField.qColumn != null)
            {
                _displayName = _rdlField.qColumn.DisplayName;
                _description = _rdlField.qColumn.Description;
            }
        }

        #endregion Constructors

        #region Properties (16)

        /// <summary>
        /// Gets or sets the name of the field (unbound, user defined field)
        /// </summary>
        [Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly, false)]
        [DisplayNameKey("DesignerModel_PropertyName_Field")]
        [Priority(10)]
        public string Name
        {
            get
            {
                return _rdlField.Name.Nm;
            }
            set
            {
                if (_rdlField.Name.Nm != value)
                {
                    _rdlField.Name.Nm = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the column within the dataset that the field is bound to
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string DataField
        {
            get
            {
                return _rdlField.DataField;
            }
            set
            {
                if (_rdlField.DataField != value)
                {
                    _rdlField.DataField = value;
                    OnPropertyChanged("DataField");
                }
            }
        }

        ///<summary>
        /// The column number in the source data that the column is located at
        ///</summary>
        [Expandable(ExpansionMode.NotVisible)]
        public int ColumnNumber
        {
            get { return _rdlField.ColumnNumber; }
            set
            {
                if (_rdlField.ColumnNumber != value)
                {
                    _rdlField.ColumnNumber = value;
                    OnPropertyChanged("ColumnNumber");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public TypeCode Type
        {
            get { return _rdlField.Type; }
            set
            {
                if (_rdlField.Type != value)
                {
                    _rdlField.Type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly, false)]
        [Priority(20)]
        public string TypeNameText
        {
            get { return _rdlField.TypeName; }
            set
            {
                if (_rdlField.TypeName != value)
                {
                    _rdlField.TypeName = value;
                    // Raises the property's own name "TypeNameText", so listeners keyed on the
                    // property name match.
                    OnPropertyChanged("TypeNameText");
                }
            }
        }

        /// <summary>
        /// Used in the UI when creating "Fields!Name.Value" type of expressions to facilitate entering the correct value and providing feedback.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string FullDisplayName
        {
            get
            {
                // Shows "Display (Name)" when a display name is set, for example "Customer Name
                // (CustName)", otherwise just the name.
                return string.IsNullOrWhiteSpace(this._displayName) ? this._rdlField.Name.Nm : string.Format(CultureInfo.InvariantCulture, "{0} ({1})", this._displayName, this._rdlField.Name.Nm);
            }
        }

        /// <summary>
        /// Used to get a friendly name for the field in a grid.. If set, shows the Display Name value, or else it 
        /// shows the Name value.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly, false)]
        [DisplayNameKey("DesignerModel_PropertyName_Name")]
        [Priority(0)]
        public string DisplayNameOrName
        {
            get
            {
                return string.IsNullOrWhiteSpace(this._displayName) ? this._rdlField.Name.Nm : this._displayName;
            }
        }
        

        /// <summary>
        /// Used when creating fields so that based on the base data set, one can provide a user-friendlier name, 
        /// instead of using the standard way of 'Examples': 'Fields!Customer' instead of 'Fields!Customer' and the 
        /// like (it converts spaces into underscores)
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string DisplayName 
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Used to provide detailed information on the fields, and can be obtained based on the base data set.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly, false)]
        [Priority(30)]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Returns Description, else the Name if Description isn't set.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string DescriptionOrName
        {
            get
            {
                return string.IsNullOrWhiteSpace(this._description) ? this._rdlField.Name.Nm : this._description;
            }
        }

        /// <summary>
        /// Gets the design model's view of the value RDL expression.  
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Used to determine if the design field contains a populated name.  The data may or may not be populated by
        /// the time it is being output to the file, but at this point if the name is populated that is the minimum
        /// required data for a field to be allowed.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return !string.IsNullOrEmpty(Name);
            }
        }
        #endregion Properties

        #region Methods (2)

        /// <summary>
        /// Writes this instance along with all subordinate classes to a stream as Xml
        /// </summary>
        /// <param name="writer">XmlWriter to write the Xml to</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Field");
            writer.WriteAttributeString("Name", this.Name);
            // Element order here defines the persisted layout: Name attribute, DataField,
            // designer-namespace TypeName, then Value.
            Helpers.RdlPersistenceHelper.Serialize(writer, "DataField", this.DataField);
            Helpers.RdlPersistenceHelper.SerializeWithNamespace(writer, Helpers.RdlPersistenceHelper.ReportDesignerNamespace, "TypeName", this.TypeNameText);
            Helpers.RdlPersistenceHelper.Serialize(writer, "Value", this.Value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes this instance along with all subordinate classes to an FieldDescriptor.
        /// </summary>
        /// <returns>FieldInfo for this instance of DesignField.</returns>
        internal FieldDescriptor BuildFieldDescriptor()
        {
            FieldDescriptor field = new FieldDescriptor(_rdlField.Name.Nm)
            {
                DataField = this.DataField,
                Value = this._value != null ? this._value.Expression : null,
                Type = _rdlField.Type,
                TypeName = _rdlField.TypeName,
                FullDisplayName = this.FullDisplayName,
                DisplayName = this.DisplayNameOrName,
                Description = this._description
            };
            return field;


        }
        #endregion Methods
    }
}
