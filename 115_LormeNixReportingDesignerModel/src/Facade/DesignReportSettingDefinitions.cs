/*
 * Keeps a name-keyed dictionary of designer wrappers over the report engine's setting definitions,
 * and keeps the engine's own Items collection in step with it. Construction wraps every existing
 * engine entry, and InsertSetting and UpdateItemsReportSettingDefinitions push later changes back
 * to that collection. Display text, XML output and index lookups all go through GetSortedSettings,
 * which orders by each wrapper's SortOrder rather than by dictionary order. The memento pair turns
 * the populated settings into an XML string, and rebuilds both the dictionary and the engine
 * collection from such a string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = ExceptionMessage.JustificationMessageForInheritance)]
   [Serializable]
   public class DesignReportSettingDefinitions : Dictionary<string, DesignReportSettingDefinition>, IDocumentMemento
   {
      BaseDesignItem _designParent;
      /// <summary>
      /// Engine-side collection mirrored by this dictionary: UpdateItemsReportSettingDefinitions
      /// clears and refills its Items, and InsertSetting appends to it.
      /// </summary>
      ReportSettingDefinitions _rdlReportSettingDefinitions;

      internal DesignReportSettingDefinitions(BaseDesignItem parent, ReportSettingDefinitions rdlReportSettingDefinitions)
      {
         _designParent = parent;

         _rdlReportSettingDefinitions = rdlReportSettingDefinitions;
         foreach (string key in _rdlReportSettingDefinitions.Items.Keys)
         {
            this[key] = new DesignReportSettingDefinition(_designParent, (ReportSettingDefinition)_rdlReportSettingDefinitions.Items[key]);
         }
      }

      #region Properties

      public BaseDesignItem DesignParent
      {
         get { return _designParent; }
      }

      /// <summary>
      /// True as soon as any wrapped setting is populated; an empty dictionary gives false.
      /// </summary>
      internal bool IsPopulated
      {
         get
         {
            foreach (KeyValuePair<string, DesignReportSettingDefinition> kvp in this)
            {
               if (kvp.Value.IsPopulated)
               {
                  return true;
               }
            }
            return false;
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// The wrapper element is opened on the first populated setting in sorted order, so
      /// unpopulated settings leave no output. When none is populated, forceOutput still produces
      /// an empty ReportSettingDefinitions element.
      /// </summary>
      internal void ToXml(XmlWriter writer, bool forceOutput)
      {
         bool atLeastOneDefined = false;
         foreach (DesignReportSettingDefinition design in GetSortedSettings())
         {
            if (design.IsPopulated)
            {
               if (!atLeastOneDefined)
               {
                  writer.WriteStartElement("ReportSettingDefinitions");
                  atLeastOneDefined = true;
               }
               design.ToXml(writer);
            }
         }
         if (atLeastOneDefined)
         {
            writer.WriteEndElement();
         }
         else if (forceOutput)
         {
            writer.WriteStartElement("ReportSettingDefinitions");
            writer.WriteEndElement();
         }
      }

      internal void ToXml(XmlWriter writer)
      {
         ToXml(writer, false);
      }
      #endregion

      #region IDocumentMemento Interface

      /// <summary>
      /// Passes forceOutput so the memento always holds the wrapper element, even when no setting
      /// is populated.
      /// </summary>
      public string BuildMemento(object context)
      {
         StringBuilder sb = new StringBuilder();
         using (XmlWriter rpt = XmlWriter.Create(sb))
         {
            ToXml(rpt, true);
         }
         return sb.ToString();
      }

      /// <summary>
      /// A null or whitespace memento leaves the dictionary empty. In every case the engine
      /// collection is then rebuilt from the dictionary and the result is flagged, so both sides
      /// end up matching the memento.
      /// </summary>
      public void RestoreFromMemento(string memento, DocumentUpdateResult result)
      {
         Clear();
         if (!string.IsNullOrWhiteSpace(memento))
         {
            Clear();
            System.Xml.XmlNode rdlFragment = ObservableItem.CreateRDLFragment(memento);
            ReportSettingDefinitions rdl = new ReportSettingDefinitions(_designParent.GetOwnerReport(), _designParent.Link, rdlFragment);

            foreach (ReportSettingDefinition definition in rdl)
            {
               this[definition.Name] = new DesignReportSettingDefinition(_designParent, definition);
            }
         }

         UpdateItemsReportSettingDefinitions();
         result.SettingsDefinitionsUpdated = true;
      }

      #endregion

      #region Methods
      public override string ToString()
      {
         List<string> settingNames = new List<string>(this.Count) { };
         foreach (DesignReportSettingDefinition design in GetSortedSettings())
         {
            settingNames.Add(design.Name);
         }
         if (settingNames.Count > 0)
         {
            return string.Format(Resources.ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportSettingDefinitions_SettingsDefined"), string.Join(", ", settingNames));
         }
         else
         {
            return Resources.ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportSettingDefinitions_NoSettingsDefined");
         }
      }

      /// <summary>
      /// Returns a new list, so callers may reorder it without touching the dictionary.
      /// </summary>
      public List<DesignReportSettingDefinition> GetSortedSettings()
      {
         List<DesignReportSettingDefinition> sorted = new List<DesignReportSettingDefinition>(this.Values);
         sorted.Sort(new DesignReportSettingDefinitionComparator());
         return sorted;
      }

      /// <summary>
      /// Escapes the name for use inside an XML attribute. The new wrapper is not added here;
      /// callers pass it to InsertSetting to register it.
      /// </summary>
      public DesignReportSettingDefinition CreateDesignReportSettingDefinition(string nameSetting)
      {
         System.Xml.XmlNode rdlFragment = ObservableItem.CreateRDLFragment(@"<ReportSettingDefinition Name=""" + System.Security.SecurityElement.Escape(nameSetting) + @""" />");
         ReportSettingDefinition rsdNew = new ReportSettingDefinition(_designParent.GetOwnerReport(), _designParent.Link, rdlFragment);

         return new DesignReportSettingDefinition(_designParent, rsdNew);
      }

      internal class DesignReportSettingDefinitionComparator : IComparer<DesignReportSettingDefinition>
      {
         public int Compare(DesignReportSettingDefinition previous, DesignReportSettingDefinition next)
         {
            return previous.SortOrder - next.SortOrder;
         }
      }
      
      /// <summary>
      /// Entries are keyed by each wrapper's Name, so the engine collection follows names as the
      /// wrappers currently hold them.
      /// </summary>
      public void UpdateItemsReportSettingDefinitions()
      {
         _rdlReportSettingDefinitions.Items.Clear();
         foreach (DesignReportSettingDefinition rsdDesign in this.Values)
         {
            _rdlReportSettingDefinitions.Items.Add(rsdDesign.Name, rsdDesign.Link as ReportSettingDefinition);
         }
      }


      /// <summary>
      /// Gives a position in sorted order, the same order InsertSetting counts in; an unknown name
      /// gives -1.
      /// </summary>
      public int IndexOf(string settingName)
      {
         DesignReportSettingDefinition setting;
         if (!TryGetValue(settingName, out setting))
         {
            return -1;
         }
         return GetSortedSettings().IndexOf(setting);
      }

      public void InsertSetting(int index, DesignReportSettingDefinition setting)
      {
         // Clamps into [0, Count]. On an empty dictionary this gives 0. An index equal to Count
         // places the setting after the current last one.
         index = Math.Max(Math.Min(index, Count), 0);

         // Null, already-present and nameless settings are ignored. Renumbering every SortOrder
         // from 0 after the insert keeps the order gap-free: with orders 0, 1, 2 and index 1, the
         // new setting gets 1 and the old ones get 0, 2 and 3.
         if (setting != null && !ContainsValue(setting) && !string.IsNullOrEmpty(setting.Name))
         {
            List<DesignReportSettingDefinition> sorted = GetSortedSettings();
            sorted.Insert(index, setting);
            for (int i = 0; i < sorted.Count; ++i)
            {
               sorted[i].SortOrder = i;
            }
            Add(setting.Name, setting);

            // Mirrors the addition into the engine collection without rebuilding it.
            _rdlReportSettingDefinitions.Items.Add(setting.Name, setting.Link as ReportSettingDefinition);
         }
      }
      #endregion
   }
}
