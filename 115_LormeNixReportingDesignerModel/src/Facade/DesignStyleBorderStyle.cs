/*
 * Wraps a style's border line style for the designer as five BorderStyleEnum expressions, a
 * default and one for each side, built as in DesignStyleBorderColor: missing model expressions are
 * created, then wrapped. It also keeps an IsValueSet flag. The constructor seeds that flag from
 * whether this object, or else the parent DesignStyle's border colour or width, is populated. The
 * flag can be changed later with a change notification. ToString summarises the first non-empty
 * expression, Equals compares the five expressions pairwise, and ToXml writes them inside a
 * BorderStyle element.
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
    public class DesignStyleBorderStyle : BaseDesignItem
    {
        /// <summary>
        /// The model object; the constructor fills any null side expression on it before wrapping.
        /// </summary>
        private StyleBorderStyle _rdlStyleBorderStyle;

        private DesignExpression _Default;
        private DesignExpression _Left;
        private DesignExpression _Right;
        private DesignExpression _Top;
        private DesignExpression _Bottom;

        /// <summary>
        /// Whether any border setting counts as set. It is seeded once in the constructor, and
        /// nothing in this class recomputes it when expressions change later.
        /// </summary>
        private bool _isValueSet;

        /// <summary>
        /// The flag at the end must be computed after all five fields exist, because IsPopulated
        /// reads every one of them and would throw on a null field.
        /// </summary>
        internal DesignStyleBorderStyle(BaseDesignItem parent, StyleBorderStyle rdlStyleBorderStyle)
            : base(parent, rdlStyleBorderStyle)
        {
            _rdlStyleBorderStyle = rdlStyleBorderStyle;

            if (_rdlStyleBorderStyle.Default == null)
            {
                _rdlStyleBorderStyle.Default = CreateRDLExpression(ExpressionType.Enum);
            }

            _Default = new DesignExpression(this, _rdlStyleBorderStyle.Default, typeof(BorderStyleEnum));

            if (_rdlStyleBorderStyle.Left == null)
            {
                _rdlStyleBorderStyle.Left = CreateRDLExpression(ExpressionType.Enum);
            }

            _Left = new DesignExpression(this, _rdlStyleBorderStyle.Left, typeof(BorderStyleEnum));

            if (_rdlStyleBorderStyle.Right == null)
            {
                _rdlStyleBorderStyle.Right = CreateRDLExpression(ExpressionType.Enum);
            }

            _Right = new DesignExpression(this, _rdlStyleBorderStyle.Right, typeof(BorderStyleEnum));

            if (_rdlStyleBorderStyle.Top == null)
            {
                _rdlStyleBorderStyle.Top = CreateRDLExpression(ExpressionType.Enum);
            }

            _Top = new DesignExpression(this, _rdlStyleBorderStyle.Top, typeof(BorderStyleEnum));

            if (_rdlStyleBorderStyle.Bottom == null)
            {
                _rdlStyleBorderStyle.Bottom = CreateRDLExpression(ExpressionType.Enum);
            }

            _Bottom = new DesignExpression(this, _rdlStyleBorderStyle.Bottom, typeof(BorderStyleEnum));

            // Example: if all five style expressions are empty but the parent's border colour is
            // populated, the flag ends true; if everything is empty, it ends false. Width is
            // consulted only when colour left the flag false. A null BorderColor or BorderWidth is
            // skipped, and a parent that is not a DesignStyle keeps the local result.
            _isValueSet = IsPopulated;
            if (!_isValueSet)
            {
                if (DesignParent is DesignStyle designStyleParent)
                {
                    if (designStyleParent.BorderColor != null)
                    {
                        _isValueSet = designStyleParent.BorderColor.IsPopulated;
                    }
                    if (!_isValueSet && designStyleParent.BorderWidth != null)
                    {
                        _isValueSet = designStyleParent.BorderWidth.IsPopulated;
                    }

                }
            }
        }

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(5)]
        [CategoryPriority(30)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderDefaultStyle)]
        public DesignExpression Default => _Default;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(6)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderLeftStyle)]
        public DesignExpression Left => _Left;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(7)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderRightStyle)]
        public DesignExpression Right => _Right;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(8)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderTopStyle)]
        public DesignExpression Top => _Top;

        [Category(LocalizedString.CategoryName.Layout)]
        [Priority(9)]
        [LormeNix.Reporting.DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        [LormeNix.Reporting.DesignerModel.Attributes.Comparable(ExpansionMode.VisibleOnly)]
        [DisplayNameKey(LocalizedString.PropertyName.BorderBottomStyle)]
        public DesignExpression Bottom => _Bottom;

        [DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated => _Default.IsPopulated || _Top.IsPopulated || _Right.IsPopulated || _Bottom.IsPopulated || _Left.IsPopulated;

        /// <summary>
        /// The setter raises OnPropertyChanged only on a real change, so assigning the current
        /// value is silent.
        /// </summary>
        [DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        public bool IsValueSet
        {
            get => _isValueSet; 
            set
            {
                if (_isValueSet != value)
                {
                    _isValueSet = value;
                    OnPropertyChanged("IsValueSet");
                }
            }
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("BorderStyle");
            RdlPersistenceHelper.Serialize(writer, "Default", _Default);
            RdlPersistenceHelper.Serialize(writer, "Left", _Left);
            RdlPersistenceHelper.Serialize(writer, "Right", _Right);
            RdlPersistenceHelper.Serialize(writer, "Top", _Top);
            RdlPersistenceHelper.Serialize(writer, "Bottom", _Bottom);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns the first non-empty expression text in the order Default, Left, Top, Right,
        /// Bottom, or an empty string if all are empty. For example, with Default and Left empty
        /// and Top holding "Solid", it returns "Solid" even if Right is also set.
        /// </summary>
        public override string ToString()
        {
            string sBorderStyleExpression = string.Empty;
            if (!string.IsNullOrEmpty(Default.Expression))
            {
                sBorderStyleExpression = Default.Expression;
            }
            else if (!string.IsNullOrEmpty(Left.Expression))
            {
                sBorderStyleExpression = Left.Expression;
            }
            else if (!string.IsNullOrEmpty(Top.Expression))
            {
                sBorderStyleExpression = Top.Expression;
            }
            else if (!string.IsNullOrEmpty(Right.Expression))
            {
                sBorderStyleExpression = Right.Expression;
            }
            else if (!string.IsNullOrEmpty(Bottom.Expression))
            {
                sBorderStyleExpression = Bottom.Expression;
            }

            return sBorderStyleExpression;
        }

        /// <summary>
        /// Any object that is not a DesignStyleBorderStyle, null included, compares unequal.
        /// Otherwise all five expressions must be equal by DesignExpression.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            DesignStyleBorderStyle designStyleBorderStyleToCompare = obj as DesignStyleBorderStyle;
            if (designStyleBorderStyleToCompare == null)
            {
                return false;
            }

            return Default.Equals(designStyleBorderStyleToCompare.Default)
                && Left.Equals(designStyleBorderStyleToCompare.Left)
                && Right.Equals(designStyleBorderStyleToCompare.Right)
                && Top.Equals(designStyleBorderStyleToCompare.Top)
                && Bottom.Equals(designStyleBorderStyleToCompare.Bottom);
        }

        /// <summary>
        /// XORs the model object's hash with the hashes of the Left, Right, Top and Bottom
        /// wrappers. The Default wrapper is not part of the combination.
        /// </summary>
        public override int GetHashCode()
        {
            return _rdlStyleBorderStyle.GetHashCode() 
                ^ _Left.GetHashCode() 
                ^ _Right.GetHashCode() 
                ^ _Top.GetHashCode() 
                ^ _Bottom.GetHashCode();
        }
    }
}
