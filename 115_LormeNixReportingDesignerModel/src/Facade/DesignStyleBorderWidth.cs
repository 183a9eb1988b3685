/*
 * Exposes the default border width and the width of each side of an RDL style as designer
 * expressions, and writes them back as a BorderWidth element. The constructor fills any missing
 * width in the underlying StyleBorderWidth with a new report-unit expression before wrapping it,
 * so each of the five wrappers always has an expression behind it. IsPopulated and ToXml read only
 * those wrappers.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignStyleBorderWidth : BaseDesignItem
	{
		/// <summary>
		/// Underlying RDL object; the constructor writes new expressions into it for any width that
		/// was null.
		/// </summary>
		StyleBorderWidth _rdlStyleBorderWidth;

		/// <summary>
		/// One wrapper per width, each created in the constructor and never replaced, so the
		/// getters always return non-null values.
		/// </summary>
		DesignExpression _Default;
		DesignExpression _Left;
		DesignExpression _Right;
		DesignExpression _Top;
		DesignExpression _Bottom;
		
		internal DesignStyleBorderWidth(BaseDesignItem parent, StyleBorderWidth rdlStyleBorderWidth) : base(parent, rdlStyleBorderWidth)
		{
			_rdlStyleBorderWidth = rdlStyleBorderWidth;

			// A missing width gets an empty report-unit expression, so the wrapper and the later
			// serialization never see null.
			if(_rdlStyleBorderWidth.Default == null)
				_rdlStyleBorderWidth.Default = CreateRDLExpression(ExpressionType.ReportUnit);
			_Default = new DesignExpression(this, _rdlStyleBorderWidth.Default);

			if(_rdlStyleBorderWidth.Left == null)
				_rdlStyleBorderWidth.Left = CreateRDLExpression(ExpressionType.ReportUnit);
			_Left = new DesignExpression(this, _rdlStyleBorderWidth.Left);

			if(_rdlStyleBorderWidth.Right == null)
				_rdlStyleBorderWidth.Right = CreateRDLExpression(ExpressionType.ReportUnit);
			_Right = new DesignExpression(this, _rdlStyleBorderWidth.Right);

			if(_rdlStyleBorderWidth.Top == null)
				_rdlStyleBorderWidth.Top = CreateRDLExpression(ExpressionType.ReportUnit);
			_Top = new DesignExpression(this, _rdlStyleBorderWidth.Top);

			if(_rdlStyleBorderWidth.Bottom == null)
				_rdlStyleBorderWidth.Bottom = CreateRDLExpression(ExpressionType.ReportUnit);
			_Bottom = new DesignExpression(this, _rdlStyleBorderWidth.Bottom);
		}
				
		/// <summary>
		/// Only Default carries CategoryPriority(30); the side properties share the Layout
		/// category, with Priority values 6 to 9 after Default's 5.
		/// </summary>
		[Category("DesignerModel_CategoryName_Layout")]
		[Priority(5)]
		[CategoryPriority(30)]
		[Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
		[DisplayNameKey("DesignerModel_PropertyName_BorderDefaultWidth")]
		public DesignExpression Default
		{
			get { return _Default; }
		}

		[Category("DesignerModel_CategoryName_Layout")]
		[Priority(6)]
		[Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey("DesignerModel_PropertyName_BorderLeftWidth")]
		public DesignExpression Left
		{
			get { return _Left; }
		}

		[Category("DesignerModel_CategoryName_Layout")]
		[Priority(7)]
		[Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
		[DisplayNameKey("DesignerModel_PropertyName_BorderRightWidth")]
		public DesignExpression Right
		{
			get { return _Right; }
		}

		[Category("DesignerModel_CategoryName_Layout")]
		[Priority(8)]
		[Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
		[DisplayNameKey("DesignerModel_PropertyName_BorderTopWidth")]
		public DesignExpression Top
		{
			get { return _Top; }
		}

		[Category("DesignerModel_CategoryName_Layout")]
		[Priority(9)]
		[Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
		[DisplayNameKey("DesignerModel_PropertyName_BorderBottomWidth")]
		public DesignExpression Bottom
		{
			get { return _Bottom; }
		}
						
		/// <summary>
		/// True as soon as any one width is populated, for example a style that sets only Left.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				return _Default.IsPopulated ||
					_Top.IsPopulated || 
					_Right.IsPopulated || 
					_Bottom.IsPopulated || 
					_Left.IsPopulated;
			}
		}

		/// <summary>
		/// The BorderWidth element is always opened and closed, and its children follow a fixed
		/// order: Default, Left, Right, Top, Bottom.
		/// </summary>
		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("BorderWidth");
			
			RdlPersistenceHelper.Serialize(writer, "Default", _Default);
			RdlPersistenceHelper.Serialize(writer, "Left", _Left);
			RdlPersistenceHelper.Serialize(writer, "Right", _Right);
			RdlPersistenceHelper.Serialize(writer, "Top", _Top);
			RdlPersistenceHelper.Serialize(writer, "Bottom", _Bottom);

			writer.WriteEndElement();
		}
	}
}
