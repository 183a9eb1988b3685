/*
 * Describes one recently opened item by id, name, type and a preview flag, and turns that into a
 * URI and a display name. GenerateUri and GenerateName both pick a label by comparing ItemType's
 * simple type name against OutputScheme, ReportDefinition and ReportBlock. Namespaces are
 * therefore not compared, and ItemType must be set before either method is called.
 */
using System;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Resources;
using System.Globalization;

namespace LormeNix.Reporting.Controls
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.AccessModifiers",
        "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Reviewed.")]
    public class ReportingRecentDocument
    {
        #region >> Properties
        /// <summary>
        /// The properties are plain backing-field wrappers; their inequality checks raise no change
        /// notification.
        /// </summary>
        private Guid _openedItemId;
        public Guid OpenedItemId
        {
            get { return _openedItemId; }
            set
            {
                if (_openedItemId != value)
                {
                    _openedItemId = value;
                }
            }
        }
        private string _openedItemName;
        public string OpenedItemName
        {
            get { return _openedItemName; }
            set
            {
                if (_openedItemName != value)
                {
                    _openedItemName = value;
                }
            }
        }
        private bool _isPreview;
        public bool IsPreview
        {
            get { return _isPreview; }
            set
            {
                if (_isPreview != value)
                {
                    _isPreview = value;
                }
            }
        }
        private Type _itemType;
        public Type ItemType
        {
            get { return _itemType; }
            set
            {
                if (_itemType != value)
                {
                    _itemType = value;
                }
            }
        }
        #endregion

        #region >> Generate Functions

        public Uri GenerateUri()
        {
            string tag = string.Empty;
            // A type matching none of the three names leaves the tag empty, giving a string such
            // as ":<guid>" with no scheme before the colon.
            if (ItemType.Name == typeof(OutputScheme).Name)
            {
                tag = "Scheme";
            }
            else if (ItemType.Name == typeof(ReportDefinition).Name)
            {
                tag = "Report";
            }
            else if (ItemType.Name == typeof(ReportBlock).Name)
            {
                tag = "Block";
            }

            // Guid.ToString() uses the hyphenated 36-character form, so a report gives "Report:"
            // followed by that id.
            string uriString = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", tag, OpenedItemId.ToString());
            return new Uri(uriString);
        }

        public string GenerateName()
        {
            string type = string.Empty;
            if (ItemType.Name == typeof(OutputScheme).Name)
            {
                type = ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Scheme");
            }
            else if (ItemType.Name == typeof(ReportDefinition).Name)
            {
                type = ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Report");
            }
            else if (ItemType.Name == typeof(ReportBlock).Name)
            {
                type = ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Block");
            }

            // With OpenedItemName "Sales" and a ReportDefinition type this is "Sales (" plus the
            // localized report text plus ")"; an unmatched type gives "Sales ()".
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", OpenedItemName, type);
        }
        #endregion
    }
}
