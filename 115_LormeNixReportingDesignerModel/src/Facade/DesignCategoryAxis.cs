/*
 * Wraps an RDL CategoryAxis for the designer and exposes its Axis child as a DesignAxis. The
 * constructor creates the Axis on the RDL object itself when it is missing, so later reads and
 * ToXml are never given a null axis. Population state and XML output both defer to the wrapped
 * axis, and ToXml adds only the enclosing CategoryAxis element.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
      /// CategoryAxis element.
      /// </summary>
      [Serializable]
      public class DesignCategoryAxis : BaseDesignItem
      {
        private CategoryAxis _rdlCategoryAxis;

        private DesignAxis _axis;

        #region Construction
        /// <summary>
        /// Constructor for CategoryAxis.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlCategoryAxis"></param>
        internal DesignCategoryAxis(BaseDesignItem parent, CategoryAxis rdlCategoryAxis)
          : base(parent, rdlCategoryAxis)
        {
          _rdlCategoryAxis = rdlCategoryAxis;

          //Create Axis element, if it does not exist.
          if (_rdlCategoryAxis.Axis == null)
          {
            // The new Axis is stored on the RDL object, not just in the facade, so the model and
            // its wrapper share one instance.
            _rdlCategoryAxis.Axis = CreateRDLAxis();
          }
          _axis = new DesignAxis(this, _rdlCategoryAxis.Axis);

        }

        #endregion

        /// <summary>
        /// Axis.
        /// </summary>
        public DesignAxis Axis
        {
          get { return _axis; }
        }


        /// <summary>
        /// IsPopulated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
          get
          {
            return _axis.IsPopulated;
          }
        }

        /// <summary>
        /// CategoryAxis output xml.
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(XmlWriter writer)
        {
          writer.WriteStartElement("CategoryAxis");
          RdlPersistenceHelper.Serialize(writer, _axis);
          writer.WriteEndElement();
        }
      }
}
