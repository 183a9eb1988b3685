/*
 * Wraps a style's border colour for the designer as five colour expressions: a default and one for
 * each side. The constructor makes sure the wrapped StyleBorderColor has every expression,
 * creating a Color-typed one where it is missing. It wraps each in a DesignExpression, and the
 * read-only properties return these wrappers. IsPopulated reports whether any of the five holds a
 * value, and ToXml writes them back inside a BorderColor element.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignStyleBorderColor : BaseDesignItem
    {
        /// <summary>
        /// The model object. After construction it holds all five expressions, because any null one
        /// is filled in before wrapping.
        /// </summary>
        private StyleBorderColor _rdlStyleBorderColour;

        private DesignExpression _Default;
        private DesignExpression _Left;
        private DesignExpression _Right;
        private DesignExpression _Top;
        private DesignExpression _Bottom;

        /// <summary>
        /// Each expression is stored on the model before it is wrapped, so wrapper and model share
        /// one object. No enum type is passed, since these are ExpressionType.Color values.
        /// </summary>
        internal DesignStyleBorderColor(BaseDesignItem parent, StyleBorderColor rdlStyleBorderColour)
            : base(parent, rdlStyleBorderColour)
        {
            _rdlStyleBorderColour = rdlStyleBorderColour;

            if (_rdlStyleBorderColour.Default == null)
            {
                _rdlStyleBorderColour.Default = CreateRDLExpression(ExpressionType.Color);
            }

            _Default = new DesignExpression(this, _rdlStyleBorderColour.Default);

            if (_rdlStyleBorderColour.Left == null)
            {
                _rdlStyleBorderColour.Left = CreateRDLExpression(ExpressionType.Color);
            }

            _Left = new DesignExpression(this, _rdlStyleBorderColour.Left);

            if (_rdlStyleBorderColour.Right == null)
            {
                _rdlStyleBorderColour.Right = CreateRDLExpression(ExpressionType.Color);
            }

            _Right = new DesignExpression(this, _rdlStyleBorderColour.Right);

            if (_rdlStyleBorderColour.Top == null)
            {
                _rdlStyleBorderColour.Top = CreateRDLExpression(ExpressionType.Color);
            }

            _Top = new DesignExpression(this, _rdlStyleBorderColour.Top);

            if (_rdlStyleBorderColour.Bottom == null)
            {
                _rdlStyleBorderColour.Bottom = CreateRDLExpression(ExpressionType.Color);
            }

            _Bottom = new DesignExpression(this, _rdlStyleBorderColour.Bottom);
        }

        /// <summary>
        /// Priority runs from 5 to 9 across Default, Left, Right, Top and Bottom. Default alone
        /// also sets CategoryPriority for the Layout category.
        /// </summary>
        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(5)]
        [CategoryPriority(30)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderDefaultColour)]
        public DesignExpression Default => _Default;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(6)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderLeftColour)]
        public DesignExpression Left => _Left;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(7)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderRightColour)]
        public DesignExpression Right => _Right;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(8)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderTopColour)]
        public DesignExpression Top => _Top;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(9)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderBottomColour)]
        public DesignExpression Bottom => _Bottom;

        /// <summary>
        /// True as soon as any one of the five expressions is populated. The order of the checks
        /// only decides where evaluation stops, not the result.
        /// </summary>
        [DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated => _Default.IsPopulated || _Top.IsPopulated || _Right.IsPopulated || _Bottom.IsPopulated || _Left.IsPopulated;

        /// <summary>
        /// Children are written as Default, Left, Right, Top, Bottom, in call order. This differs
        /// from the Top, Right, Bottom, Left order that IsPopulated checks, which does not matter
        /// there.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("BorderColor");
            RdlPersistenceHelper.Serialize(writer, "Default", _Default);
            RdlPersistenceHelper.Serialize(writer, "Left", _Left);
            RdlPersistenceHelper.Serialize(writer, "Right", _Right);
            RdlPersistenceHelper.Serialize(writer, "Top", _Top);
            RdlPersistenceHelper.Serialize(writer, "Bottom", _Bottom);
            writer.WriteEndElement();
        }
    }
}
