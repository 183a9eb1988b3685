/*
 * Wraps an RDL action for the designer and exposes its hyperlink, bookmark link and drillthrough
 * as designer objects. The constructor first fills in any of the three RDL parts that are null
 * with a newly created one, then wraps each part, so every wrapper has an RDL object to edit. Each
 * setter raises a property-change notice only when a different instance is assigned. ToXml writes
 * the three parts inside an Action element, and ToString describes the first populated part it
 * finds.
 */
using System;
using system = System;
using rde=LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.DesignerModel.Facade;
using rtc=LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using DesignAction = LormeNix.Reporting.DesignerModel.Facade.DesignAction;
using BaseDesignItem = LormeNix.Reporting.DesignerModel.BaseDesignItem;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Wrapper class for the Action Object
    /// </summary>
    [Serializable]
    public class DesignAction : BaseDesignItem
    {
        /// <summary>
        /// The RDL action being wrapped; the constructor gives it a Hyperlink, Drill and
        /// BookmarkLink when any of them is null.
        /// </summary>
        private rde.Core.Action _rdlAction;

        private DesignExpression _hyperlink;
        private DesignDrillthrough _designDrillthrough;
        private DesignExpression _bookmarkLink;

        /// <summary>
        /// Hyperlink created by this action
        /// </summary>
        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        public DesignExpression Hyperlink
        {
            get
            {
                return this._hyperlink;
            }

            set
            {
                // Assigning the same instance again leaves the field as it is and raises no
                // notice.
                if (this._hyperlink != value)
                {
                    this._hyperlink = value;
                    this.OnPropertyChanged("Hyperlink");
                }
            }
        }

        /// <summary>
        /// Bookmark link followed by this action
        /// </summary>
        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        public DesignExpression Bookmark
        {
            get
            {
                return this._bookmarkLink;
            }

            set
            {
                if (this._bookmarkLink != value)
                {
                    this._bookmarkLink = value;
                    this.OnPropertyChanged("Bookmark");
                }
            }
        }

        /// <summary>
        /// Drillthrough performed by this action
        /// </summary>
        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        public DesignDrillthrough DrillThrough
        {
            get
            {
                return this._designDrillthrough;
            }

            set
            {
                if (this._designDrillthrough != value)
                {
                    this._designDrillthrough = value;
                    this.OnPropertyChanged("DrillThrough");
                }
            }
        }

        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // The action counts as populated when at least one of its three parts holds
                // content; all three fields are dereferenced here, so each must be non-null, as
                // the constructor leaves them.
                return this._hyperlink.IsPopulated || this._designDrillthrough.IsPopulated || this._bookmarkLink.IsPopulated;
            }
        }

        internal DesignAction(BaseDesignItem parent, rde.Core.Action rdlAction)
            : base(parent, rdlAction)
        {
            this._rdlAction = rdlAction;

            // A missing hyperlink is replaced with a new URL-type expression so the
            // DesignExpression wrapper has a target; the drillthrough and the bookmark link follow
            // the same pattern, the bookmark getting a String-type expression.
            if (this._rdlAction.Hyperlink == null)
            {
                this._rdlAction.Hyperlink = CreateRDLExpression(rde.Core.ExpressionType.URL);
            }

            this._hyperlink = new DesignExpression(this, _rdlAction.Hyperlink);

            if (this._rdlAction.Drill == null)
            {
                this._rdlAction.Drill = CreateRDLDrillThrough();
            }

            this._designDrillthrough = new DesignDrillthrough(this, _rdlAction.Drill);

            if (this._rdlAction.BookmarkLink == null)
            {
                this._rdlAction.BookmarkLink = CreateRDLExpression(rde.Core.ExpressionType.String);
            }

            this._bookmarkLink = new DesignExpression(this, _rdlAction.BookmarkLink);
        }

        /// <summary>
        /// Write RDL element
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(system.Xml.XmlWriter writer)
        {
            // The parts are written in a fixed order: Hyperlink, then the drillthrough, then
            // BookmarkLink; whether an empty part produces output is left to RdlPersistenceHelper.
            writer.WriteStartElement("Action");
            RdlPersistenceHelper.Serialize(writer, "Hyperlink", this._hyperlink);
            // The drillthrough is passed without an element name, unlike the two expressions
            // around it.
            RdlPersistenceHelper.Serialize(writer, this._designDrillthrough);
            RdlPersistenceHelper.Serialize(writer, "BookmarkLink", this._bookmarkLink);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Represent this object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Stays empty when the action exists but none of its three parts is populated.
            string rValue = string.Empty;

            if (this._rdlAction == null)
            {
                rValue = ReportingResourceHelper.GetResourceString("DesignerModel_DesignAction_None");
            }
            else if (this._hyperlink != null && this._hyperlink.IsPopulated)
            {
                rValue = string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignAction_Hyperlink"), this._hyperlink.Expression);
            }
            else if (this._designDrillthrough != null && this._designDrillthrough.IsPopulated)
            {
                // A drillthrough is described by its target report name rather than by an
                // expression.
                rValue = string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignAction_DrillThrough"), this._designDrillthrough.ReportName);
            }
            else if (this._bookmarkLink != null && this._bookmarkLink.IsPopulated)
            {
                rValue = string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignAction_BookmarkLink"), this._bookmarkLink.Expression);
            }

            return rValue;
        }
    }
}
