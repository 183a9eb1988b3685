using System;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.Xml;
namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Describes the toggle image properties of a report item.
    /// </summary>
    [Serializable]
    public class DesignToggleImage : BaseDesignItem
    {
        private ToggleImage _rdlToggleImage;
        private DesignExpression _InitialState;

        internal DesignToggleImage(BaseDesignItem parent, ToggleImage rdlToggleImage)
            : base(parent, rdlToggleImage)
        {
            _rdlToggleImage = rdlToggleImage;
            // Restore the InitialState value.
            if (_rdlToggleImage.InitialState == null)
                _rdlToggleImage.InitialState = CreateRDLExpression(ExpressionType.Boolean);
            _InitialState = new DesignExpression(this, _rdlToggleImage.InitialState);
        }

        /// <summary>
        /// The expression giving the initial state of the toggle image.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression InitialState
        {
            get
            {
                return _InitialState;
            }
            set
            {
                // Reference comparison; the new wrapper is stored, but
                // _rdlToggleImage.InitialState is left as it was.
                if (_InitialState != value)
                {
                    _InitialState = value;
                    OnPropertyChanged("InitialState");
                }
            }
        }

        /// <summary>
        /// Indicates whether this item has additional data characteristics. Used to apply correct
        /// color to property text in design mode.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return _InitialState.IsPopulated;
            }
        }

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            // The element is always written, even when InitialState is empty.
            writer.WriteStartElement("ToggleImage");
            RdlPersistenceHelper.Serialize(writer, "InitialState", _InitialState);
            writer.WriteEndElement();
        }
        #endregion

    }
}
