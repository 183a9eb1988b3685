using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Report Parameters in the design model. Contains a collection of ReportParameter items.Use the ToString
    /// method to obtain a string representation of the report parameters.
    /// </summary>
    [Serializable]
    public class DesignReportParameters : BaseDesignItem
    {
        private ReportParameters _rdlReportParameters;
        private List<DesignReportParameter> _parameters;
        /// <summary>
        /// Constructor for Parameters
        /// </summary>
        internal DesignReportParameters(BaseDesignItem parent, ReportParameters rdlReportParameters) : base(parent, rdlReportParameters) 
        {
            _rdlReportParameters = rdlReportParameters;

            _parameters = new List<DesignReportParameter>();
            if (_rdlReportParameters.Items != null)
            {
                // The design list follows the definition's key enumeration order; each entry is
                // cast to ReportParameter.
                foreach (string key in _rdlReportParameters.Items.Keys)
                {
                    DesignReportParameter parameter = new DesignReportParameter(this, (ReportParameter)_rdlReportParameters.Items[key]);
                    _parameters.Add(parameter);
                }
            }
        }
        /// <summary>
        /// Collection of DesignReportParameter objects
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public IEnumerable<DesignReportParameter> Items 
        {
            get {
                return _parameters;
            }
        }
        /// <summary>
        /// Returns true if any parameter item is populated 
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // Returns true as soon as one parameter is populated; an empty list gives false.
                foreach (DesignReportParameter parameter in _parameters)
                {
                    if (parameter.IsPopulated)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Create new report parameter with the specified name
        /// </summary>
        public DesignReportParameter CreateParameter(string name)
        {
            ReportParameter reportParameter = CreateRDLReportParameter(name);
            // The new parameter is parented to this collection, and is not
            // added; callers must pass it to AddParameter or InsertParameter.
            return new DesignReportParameter(this, reportParameter);
        }
        /// <summary>
        /// Add a new parameter to the collection
        /// </summary>
        public void AddParameter(DesignReportParameter parameter)
        {
            InsertParameter(_parameters.Count, parameter);
        }
        /// <summary>
        /// Inserts a parameter into the collection at the specified index
        /// </summary>
        public void InsertParameter(int index, DesignReportParameter parameter)
        {
            // Out-of-range indexes are clamped rather than rejected, so -5 inserts at 0 and 99 on
            // a list of 3 inserts at 3 (the end).
            index = Math.Max(Math.Min(index, _parameters.Count), 0);
            // Null, unnamed or already-listed parameters are ignored silently; no exception is
            // raised.
            if (parameter != null && !_parameters.Contains(parameter) && !string.IsNullOrEmpty(parameter.Name))
            {
                if (_rdlReportParameters.Items.Contains(parameter.Name))
                {
                    ReportParameter rdlReportParameter = _rdlReportParameters.Items[parameter.Name] as ReportParameter;
                    // A shared definition under the same name is dropped only when the incoming
                    // parameter is not shared, so a local parameter can take its place.
                    if (rdlReportParameter != null && rdlReportParameter.IsShared && !parameter.IsShared)  // Not allowed to replace report parameter with same name unless sharing component
                    {
                        _rdlReportParameters.Items.Remove(parameter.Name);
                    }
                }
                // If a definition with this name is still present, the insert is skipped entirely,
                // leaving both lists unchanged; this keeps names unique in the definition.
                if (!_rdlReportParameters.Items.Contains(parameter.Name))
                {
                    ReportParameter item = parameter.RdlReportParameter;
                    // The definition is updated before the design list so the two stay in step;
                    // both are keyed or ordered by the same name.
                    _rdlReportParameters.Items.Add(parameter.Name, item);
                    _parameters.Insert(index, parameter);
                }                
            }
        }
        /// <summary>
        /// Remove a parameter from the collection
        /// </summary>
        public void RemoveParameter(DesignReportParameter parameter)
        {
            if (parameter != null)
            {
                // The design list is changed even when the name is empty or absent from the
                // definition.
                _parameters.Remove(parameter);
                if (!string.IsNullOrEmpty(parameter.Name))
                {
                    if (_rdlReportParameters.Items.Contains(parameter.Name))
                    {
                        _rdlReportParameters.Items.Remove(parameter.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Tests whether the specified report parameter is in the collection
        /// </summary>
        public bool ContainsReportParameter(string parameterName)
        {
            foreach (DesignReportParameter item in Items)
            {
                // Only parameters with no Id, or an empty Guid Id, count as matches; items
                // carrying a real Id are skipped.
                if (item.Name == parameterName && (!item.Id.HasValue || item.Id==Guid.Empty))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Tests whether the specified report parameter is in the collection returning the item if found
        /// </summary>
        public bool TryGetReportParameter(string parameterName, out DesignReportParameter reportParameter)
        {
            foreach (DesignReportParameter item in Items)
            {
                // Uses the same match rule as ContainsReportParameter, returning the first match
                // in list order.
                if (item.Name == parameterName && (!item.Id.HasValue || item.Id == Guid.Empty))
                {
                    reportParameter = item;
                    return true;
                }
            }
            reportParameter = null;
            return false;
        }
        /// <summary>
        /// Return the index of the parameter with the given name
        /// </summary>
        public int IndexOf(string parameterName)
        {
            DesignReportParameter parameter = null;
            if (!TryGetReportParameter(parameterName, out parameter))
            {
                return -1;
            }
            // Returns the position in the design list, which can differ from the definition's key
            // order after inserts.
            return _parameters.IndexOf(parameter);
        }
        /// <summary>
        /// Write parameters to xml stream
        /// </summary>
        internal override void ToXml(XmlWriter writer, bool forceOutput)
        {
            bool started = false;
            foreach (DesignReportParameter reportParameter in _parameters)
            {
                // Shared parameters and unpopulated ones are not written, so the element can end
                // up empty.
                if (reportParameter.IsPopulated && !reportParameter.IsShared)
                {
                    // The start element is written lazily so that no empty wrapper appears unless
                    // forceOutput asks for one.
                    if (!started)
                    {
                        writer.WriteStartElement("ReportParameters");
                        started = true;
                    }
                    reportParameter.ToXml(writer);
                }
            }
            if (started)
            {
                writer.WriteEndElement();
            }
            else
            {
                // With forceOutput an empty ReportParameters element is still written when no
                // parameter qualifies.
                if (forceOutput)
                {
                    writer.WriteStartElement("ReportParameters");
                    writer.WriteEndElement();
                }
            }
        }
        /// <summary>
        /// Return string representation of the report parameters
        /// </summary>
        public override string ToString()
        {
            StringBuilder names = new StringBuilder();
            foreach (DesignReportParameter item in _parameters)
            {
                // Applies the same Id filter as the lookups, so items with a real Id are left out
                // of the summary.
                if (!item.Id.HasValue || item.Id==Guid.Empty)
                {
                    if (names.Length != 0)
                    {
                        names.Append(", ");
                    }
                    names.Append(item.Name);
                }
            }
            // When no name qualifies, a resource message stands in for the list.
            if (names.Length == 0)
            {
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportParameters_NoParametersDefined");
            }
            return string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportParameters_ParametersDefined"), names.ToString());
        }
    }
}
