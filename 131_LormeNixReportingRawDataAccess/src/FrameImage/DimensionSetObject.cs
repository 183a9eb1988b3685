/*
 * Holds one dimension set under a diagram style. It is keyed by the combination of style GUID, set
 * type, truss application, truss type and optional part id, not by a single field. EntityId is
 * rebuilt from all five fields on each read through the DAC's MakeIdentifier, and ParentEntityId
 * is the style GUID. ToString builds a readable summary that lists only the optional attributes
 * that are present.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   public class DimensionSetObject
      : ChildXmlEntity
   {
      private Guid _diagramStyleId;
      private string _setType;
      private string _trussApplication;
      private string _trussType;
      private int? _partId;
      
      public Guid DiagramStyleId
      {
         get { return _diagramStyleId; }
         set { _diagramStyleId = value; }
      }
      public string SetType
      {
         get { return _setType; }
         set { _setType = value; }
      }
      public string TrussApplication
      {
         get { return _trussApplication; }
         set { _trussApplication = value; }
      }
      public string TrussType
      {
         get { return _trussType; }
         set { _trussType = value; }
      }
      public int? PartId
      {
         get { return _partId; }
         set { _partId = value; }
      }

      /// <summary>
      /// Because the key is computed from the fields, setting any of the five properties gives the
      /// object a different EntityId.
      /// </summary>
      public override object EntityId
      {
         get { return DimensionSetObjectDac.MakeIdentifier(_diagramStyleId, _setType, _trussApplication, _trussType, _partId); }
      }
      public override object ParentEntityId { get { return _diagramStyleId; } }
      internal override object[] AsRow { get { return DimensionSetObjectDac.RowFromObject(this); } }

      internal DimensionSetObject(Guid diagramStyleId, string setType, string trussApp, string trussType, int? partId)
      {
         _diagramStyleId = diagramStyleId;
         _setType = setType;
         _trussApplication = trussApp;
         _trussType = trussType;
         _partId = partId;
      }

      public override string ToString()
      {
         StringBuilder text = new StringBuilder();
         text.AppendFormat("Set Type: {0}", _setType);
         // Stays true until the first optional attribute opens the parenthesis; each later
         // attribute then gets a comma separator, and a false value at the end means a closing
         // parenthesis is needed. Example: set type Plan, application Roof, no truss type and part
         // id 3 give "Set Type: Plan (Application = Roof, Part ID = 3)"; with no optional values
         // the result is just "Set Type: Plan".
         bool isAttributeOpeningCharacterRequired = true;
         
         // Whitespace-only strings count as absent, the same as null.
         if (!string.IsNullOrWhiteSpace(_trussApplication))
         {
            text.AppendFormat(" (Application = {0}", _trussApplication);
            isAttributeOpeningCharacterRequired = false;
         }
         
         if (!string.IsNullOrWhiteSpace(_trussType))
         {
            if (isAttributeOpeningCharacterRequired) {
               text.Append(" (");
               isAttributeOpeningCharacterRequired = false;
            }
            else {
               text.Append(", ");
            }
            text.AppendFormat("Type = {0}", _trussType);
         }

         if (_partId.HasValue)
         {
            if (isAttributeOpeningCharacterRequired) {
               text.Append(" (");
               isAttributeOpeningCharacterRequired = false;
            }
            else {
               text.Append(", ");
            }
            text.AppendFormat("Part ID = {0}", _partId);
         }

         if (!isAttributeOpeningCharacterRequired)
         {
            text.Append(")");
         }

         return text.ToString();
      }

      public override object Clone()
      {
         return new DimensionSetObject(_diagramStyleId, _setType, _trussApplication, _trussType, _partId);
      }
   }
}
