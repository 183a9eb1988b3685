namespace LormeNix.Reporting.DesignerModel.Facade
{
    #region Namespace references

    using LormeNix.Reporting.DesignerModel.Attributes;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.Resources;
    #endregion

    /// <summary>
    /// A design approximation of a RDL drillthrough parameter data item.
    /// </summary>
    [System.Serializable]
    public class DesignDrillthroughParameter : BaseDesignItem
    {
        #region "variable declarations"

        /// <summary>
        /// The RDL drillthrough parameter.
        /// </summary>
        private DrillthroughParameter _rdlDrillthroughParameter;

        /// <summary>
        /// The parameter as an expression.
        /// </summary>
        private DesignExpression _value;

        /// <summary>
        /// The on/off switch as an expression.
        /// </summary>
        private DesignExpression _omit;

        #endregion


        #region "constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignDrillthroughParameter"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="rdlDrillthroughParameter">The RDL drillthrough parameter.</param>
        internal DesignDrillthroughParameter(BaseDesignItem parent, DrillthroughParameter rdlDrillthroughParameter)
           : base(parent, rdlDrillthroughParameter)
        {
            // The wrapped RDL object is kept so Name reads and writes go straight through to it
            // rather than to a copy.
            _rdlDrillthroughParameter = rdlDrillthroughParameter;

            // A missing Value is filled with an empty string expression so the design wrapper
            // below always has an RDL node to bind to; this also changes the underlying
            // definition.
            if (_rdlDrillthroughParameter.Value == null)
                _rdlDrillthroughParameter.Value = CreateRDLExpression(ExpressionType.String);

            _value = new DesignExpression(this, _rdlDrillthroughParameter.Value);

            // A missing Omit is filled with a boolean expression for the same reason, so _omit is
            // never null after construction.
            if (_rdlDrillthroughParameter.Omit == null)
                _rdlDrillthroughParameter.Omit = CreateRDLExpression(ExpressionType.Boolean);

            _omit = new DesignExpression(this, _rdlDrillthroughParameter.Omit);
        }

        #endregion


        #region "public properties"

        /// <summary>
        /// Gets or sets the drillthrough parameter's name.
        /// </summary>
        /// <value>The drillthrough parameter's name.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public string Name
        {
            get 
            {
                return _rdlDrillthroughParameter.Name.Nm; 
            }
            set
            {
                // The change check keeps PropertyChanged from firing when the same name is
                // assigned again.
                if (_rdlDrillthroughParameter.Name.Nm != value)
                {
                    _rdlDrillthroughParameter.Name.Nm = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameter value.
        /// </summary>
        /// <value>The value.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Reference comparison, not value comparison: assigning a different expression
                // object with the same text still raises PropertyChanged. Note the setter replaces
                // only the design wrapper, not the RDL Value it was built from.
                if (!ReferenceEquals(_value, value))
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the on/off switch for the item.
        /// </summary>
        /// <value>The omit.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression Omit
        {
            get
            {
                return _omit;
            }

            set
            {
                if (!ReferenceEquals(_omit, value))
                {
                    _omit = value;
                    OnPropertyChanged("Omit");
                }
            }
        }  
    
        #endregion

        #region "internal properties"

        /// <summary>
        /// Determines whether this instance is populated with non default values.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is populated; otherwise, <c>false</c>.
        /// </value>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // Omit plays no part here; a parameter counts as populated only with a non-empty
                // name and a populated value.
                return !string.IsNullOrEmpty(Name) && _value.IsPopulated;
            }
        }
    
        #endregion


        #region "internal methods"

        /// <summary>
        /// Persists the item to XML.
        /// </summary>
        /// <param name="writer">The persistence writer.</param>
        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Parameter");
            // Name is written as an attribute, so it must be written before any child element of
            // Parameter.
            writer.WriteAttributeString("Name", this.Name);

            // Omit is written before Value; keep this order if the consumer of the XML expects it.
            RdlPersistenceHelper.Serialize(writer, "Omit", _omit);
            RdlPersistenceHelper.Serialize(writer, "Value", _value);
            
            writer.WriteEndElement();
        }

        #endregion
    }

    
    
    /// <summary>
    /// Collection of DesignDrillthroughParameter items.
    /// </summary>
    [System.Serializable]
    internal class DesignDrillthroughParameters : ObservableFacadeCollection<DesignDrillthroughParameter, DrillthroughParameter>
    {
        /// <summary>
        /// The RDL drillthrough parameters.
        /// </summary>
        private DrillthroughParameters _rdlDrillthroughParameters;


        /// <summary>
        /// Initializes a new instance of the <see cref="DesignDrillthroughParameters"/> class.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="rdlDrillthroughParameters">The RDL drillthrough parameters collection.</param>
        internal DesignDrillthroughParameters(BaseDesignItem parent, DrillthroughParameters rdlDrillthroughParameters)
           : base("Parameters", parent, rdlDrillthroughParameters.Items)
        {
            // The base class is handed only the Items list; the whole collection object is held
            // here as well.
            _rdlDrillthroughParameters = rdlDrillthroughParameters;
        }


        /// <summary>
        /// Factory method to create an approximation of a RDL element.
        /// </summary>
        /// <param name="parent">The parent to use.</param>
        /// <param name="rdlItem">The RDL item to approximate.</param>
        /// <returns>Approximation of the RDL item, as a design time item.</returns>
        protected internal override DesignDrillthroughParameter CreateItem(BaseDesignItem parent, DrillthroughParameter rdlItem)
        {
            // Called by the base collection for each RDL item, so every wrapped parameter gets its
            // missing Value and Omit filled in on creation.
            return new DesignDrillthroughParameter(parent, rdlItem);
        }
    }
}
