/*
 * Wraps an engine PageBreakVisibility around its single Visible expression, creating a Boolean
 * expression when the underlying object has none. Population and XML output both defer entirely to
 * that expression.
 */
using System;
using System.ComponentModel;
using System.Xml;    
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.ReportEngine.Core;    

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	[TypeConverter(typeof(PageBreakVisibilityConverter))]
	public class DesignPageBreakVisibility : BaseDesignItem
	{
		private LormeNix.Reporting.ReportEngine.Core.PageBreakVisibility _rdlVisibility;
		private DesignExpression _visible;

		internal DesignPageBreakVisibility(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.PageBreakVisibility rdlPageBreakVisibility) : 
			base(parent, rdlPageBreakVisibility)
		{
			_rdlVisibility = rdlPageBreakVisibility;
			if (_rdlVisibility.Visible == null)
				_rdlVisibility.Visible = CreateRDLExpression(ExpressionType.Boolean);
			_visible = new DesignExpression(this, _rdlVisibility.Visible);
		}

		public DesignExpression Visible	{ get { return _visible; } }

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get 
			{ 
				return _visible.IsPopulated;
			}
		}

		/// <summary>
		/// Only the expression's own output is written; no enclosing element is added here, so the
		/// caller supplies any surrounding element.
		/// </summary>
		internal override void ToXml(XmlWriter writer)
		{
			_visible.ToXml(writer);
		}
	}
}
