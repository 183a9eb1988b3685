/*
 * Wraps RDL GroupExpression nodes for the designer. DesignGroupExpression makes sure its node has
 * an expression, creating a String one when it is missing, and exposes it as a DesignExpression.
 * DesignGroupExpressions maps each item of an RDL list to such a wrapper through CreateItem.
 */
using System;

using RDL = LormeNix.Reporting.ReportEngine.Core;
using Integration = LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// An element of a GroupExpressions
	/// </summary>
	[Serializable]
	public class DesignGroupExpression : BaseDesignItem
	{
		private RDL.GroupExpression _rdlGroupExpression;
		private DesignExpression _groupExpression;

		internal DesignGroupExpression(BaseDesignItem parent, RDL.GroupExpression rdlGroupExpression)
			: base(parent, rdlGroupExpression)
		{
			_rdlGroupExpression = rdlGroupExpression;
			// Creating a String expression for a missing one gives the wrapper a node to bind to,
			// so GroupExpression, IsPopulated and ToXml never meet a null expression.
			if (_rdlGroupExpression.Expression == null)
				_rdlGroupExpression.Expression = CreateRDLExpression(RDL.ExpressionType.String);

			_groupExpression = new DesignExpression(this, _rdlGroupExpression.Expression);
		}

		/// <summary>
		/// A single field or expression for a group.
		/// <see cref="RDL.GroupExpression"/>
		/// </summary>
		public DesignExpression GroupExpression
		{
			get { return _groupExpression; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override Boolean IsPopulated
		{
			get { return _groupExpression.IsPopulated; }
		}

		internal override void ToXml(XmlWriter writer)
		{
			// Only the expression element is written; the surrounding GroupExpressions element is
			// not written here.
			RdlPersistenceHelper.Serialize(writer, "GroupExpression", _groupExpression);
		}
	}

	/// <summary>
	/// Encapsulation of GroupExpression(s)
	/// </summary>
	[Serializable]
	internal class DesignGroupExpressions : ObservableFacadeCollection<DesignGroupExpression, RDL.GroupExpression>
	{
		private RDL.GroupExpressions _rdlGroupExpressions;
		internal DesignGroupExpressions(BaseDesignItem parent, RDL.GroupExpressions rdlGroupExpressions)
			: base("GroupExpressions", parent, rdlGroupExpressions.Items)
		{
			_rdlGroupExpressions = rdlGroupExpressions;
		}
		/// <summary>
		/// Each RDL item in the list passed to the base constructor is wrapped through this method.
		/// </summary>
		protected internal override DesignGroupExpression CreateItem(BaseDesignItem parent, RDL.GroupExpression rdlItem)
		{
			return new DesignGroupExpression(parent, rdlItem);
		}
	}
}
