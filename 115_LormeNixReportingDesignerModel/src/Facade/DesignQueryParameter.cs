using System;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// An object that represents a single data source query parameter
	/// </summary>
	[Serializable]
	public class DesignQueryParameter : BaseDesignItem
	{
		private LormeNix.Reporting.ReportEngine.Core.QueryParameter _rdlQueryParameter;
		private DesignExpression _Value;

		internal DesignQueryParameter(BaseDesignItem parent, 
			LormeNix.Reporting.ReportEngine.Core.QueryParameter rdlQueryParameter)
			: base(parent, rdlQueryParameter)
		{
			_rdlQueryParameter = rdlQueryParameter;

			// A missing Value gets an empty expression of unspecified type, so _Value always wraps
			// a live node.
			if (_rdlQueryParameter.Value == null)
				_rdlQueryParameter.Value = CreateRDLExpression(ExpressionType.Variant);
			_Value = new DesignExpression(this, _rdlQueryParameter.Value);
		}

		/// <summary>
		/// The name of the query parameter.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public string Name
		{
			get { return _rdlQueryParameter.Name.Nm; }
			set
			{
				if (_rdlQueryParameter.Name.Nm != value)
				{
					_rdlQueryParameter.Name.Nm = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// The name of the query parameter, as defined in the shared data source parameters. If the
		/// query parameter is not related to a shared parameter, then the display name is equal to the
		/// parameter name.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly)]
		public string DisplayName
		{
			get
			{
				// A matching descriptor parameter supplies the display name; if there is no
				// enclosing query, no descriptor or no match, the plain name is used.
				if (this.TryFindAncestor(out DesignQuery designQuery) && designQuery.CommandDescriptor != null)
				{
					foreach (var descriptor in designQuery.CommandDescriptor.Parameters)
					{
						// Names are compared with ordinal, case-sensitive string equality.
						if (descriptor.Name == this.Name)
						{
							return descriptor.DisplayName;
						}
					}
				}
				return Name;
			}
		}

		/// <summary>
		/// An expression that determines the value of the query parameter.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly)]
		public DesignExpression Value
		{
			get { return _Value; }
			set
			{
				if (_Value != value)
				{
					// The underlying query parameter's Value is pointed at the new wrapper's node.
					_Value = value;
					_rdlQueryParameter.Value = value == null ? null : value.Link as Expression;
					OnPropertyChanged("Value");
				}
			}
		}

		#region DesignItem Overrides
		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				// Needs both a non-empty name and a populated value expression.
				return (string.IsNullOrEmpty(Name) == false) && _Value.IsPopulated;
			}
		}
		#endregion

		#region Methods
		internal override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("QueryParameter");
			// The name is written as an attribute, the value as a child element, matching the
			// fragment built by DesignQuery.CreateParameter.
			writer.WriteAttributeString("Name", this.Name);
			RdlPersistenceHelper.Serialize(writer, "Value", _Value);
			writer.WriteEndElement(); 
		}
		#endregion
	}
}
