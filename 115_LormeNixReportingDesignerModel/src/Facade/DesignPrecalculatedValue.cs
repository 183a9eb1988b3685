using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    using ReportEngine = LormeNix.Reporting.ReportEngine.Core;
	/// <summary>
	/// A design wrapper for a <see cref="ReportEngine.PrecalculatedValue"/> object.
	/// </summary>
	public class DesignPrecalculatedValue : BaseDesignItem
	{
		#region Instance fields

		// The RDL object wrapped by this model object.
		private readonly ReportEngine.PrecalculatedValue _rdlPrecalcValue;
		private readonly DesignExpression _valueName;
		private readonly DesignExpression _valueExpression;
		private string _calculationsName;

		#endregion Instance fields
		#region Properties

		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public DesignExpression ValueName => _valueName;

		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public DesignExpression ValueExpression => _valueExpression;

		/// <summary>
		/// Only the name decides whether the item counts as populated. A value with no name is
		/// treated as empty.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated => _valueName.IsPopulated;
		
		[Expandable(ExpansionMode.NotVisible)]
		internal string CalculationsName
		{
			get => _calculationsName; 
			set { _calculationsName = value; }
		}

		#endregion Properties
		#region Constructors

		// This is one case where we need to use a Parent property (to gain access to the ExpressionCollection).
		internal DesignPrecalculatedValue(BaseDesignItem parent, ReportEngine.PrecalculatedValue rdlPrecalcValue) :
			base(parent, rdlPrecalcValue)
		{
			// Name and value expressions are created when missing, so ToXml can always read their
			// Expression.
			_rdlPrecalcValue = rdlPrecalcValue;

			if (_rdlPrecalcValue.ValueName == null)
			{
				// The name is a constant expression, while the value is a full expression.
				_rdlPrecalcValue.ValueName = CreateRDLExpression(ReportEngine.ExpressionType.Variant);
			}
			_valueName = new DesignExpression(this, _rdlPrecalcValue.ValueName);

			if (_rdlPrecalcValue.ValueExpression == null)
			{
				_rdlPrecalcValue.ValueExpression = CreateRDLExpression(ReportEngine.ExpressionType.Variant);
			}
			_valueExpression = new DesignExpression(this, _rdlPrecalcValue.ValueExpression);
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Output the PrecalculatedValue's xml definition to the designated XmlWriter.
		/// </summary>
		/// <param name="writer">XmlWriter to serialize to.</param>
		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("PrecalculatedValue");
			// Name and Value are always written, even when IsPopulated is false.
			writer.WriteElementString("Name", _valueName.Expression);
			writer.WriteElementString("Value", _valueExpression.Expression);
			writer.WriteEndElement();
		}

		#endregion Methods
	}
}
