using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using RdlEngine = LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// The DesignDataSetDefinitions class represents the set of RDL DataSet definitions in a Report.
   /// </summary>
   /// <remarks>
   ///<para><!--$RdlSyntax$--></para>
   ///<para>The DesignDataSetDefinitions class is a design-time facade object that represents the set of DataSet
   /// definitions in a Report. The Items property contains all of the DesignDataSetDefn objects. The
   /// DesignDataSetDefn class represents a Report DataSet as defined by the Report Definition Language (RDL).<br />
   /// The Report Definition Language is documented in the <b>Report Definition Language Specification</b>.</para>
   ///</remarks>
   ///<seealso CondRef="RdlDataSetDefinitions"/>
   ///<seealso CondRef="RdlDataSetDefn"/>
   ///<seealso CondRef="DataSetDefinitions"/>
   ///<seealso CondRef="DataSetDefn"/>
   ///<seealso CondRef="DesignReport"/>
   public class DesignDataSetDefinitions : ObservableCollection<DesignDataSetDefn>, IDocumentNodeCollection
   {
      /// <summary>
      /// Design items and the RDL data sets are kept in step by OnCollectionChanged, which only
      /// runs once this field is set.
      /// </summary>
      readonly RdlEngine.DataSetsDefn _rdlDataSets;
      readonly BaseDesignItem _designParent;

      internal DesignDataSetDefinitions(BaseDesignItem parent, RdlEngine.DataSetsDefn rdlDataSets)
      {
         _designParent = parent;
         foreach (RdlEngine.DataSetDefn rdlDefn in rdlDataSets.Items.Values)
            this.Add(new DesignDataSetDefn(parent, rdlDefn));
         // Assigned after the loop on purpose. While it is still null, the Add calls above skip
         // the sync in OnCollectionChanged, so the existing RDL data sets are not inserted a
         // second time.
         _rdlDataSets = rdlDataSets;
      }

      /// <summary>
      /// True as soon as one data set reports itself populated. An empty collection gives false.
      /// </summary>
      internal bool IsPopulated
      {
         get
         {
            foreach (var dataSet in this)
            {
               if (dataSet.IsPopulated)
                  return true;
            }

            return false;
         }
      }

      /// <summary>
      /// Creates a DesignDataSetDefn.  This object is not automatically added to the report's DataSet collection.
      /// </summary>
      /// <param name="nameDataSet">the name of the new DataSet</param>
      /// <remarks>
      /// <para>The CreateDesignDataSetDefn method instantiates a DesignDataSetDefn object with its Name property set to
      /// the specified value.</para>
      /// </remarks>
      /// <seealso cref="DataSetDefn"/>
      /// <seealso cref="DesignDataSetDefinitions"/>
      public DesignDataSetDefn CreateDesignDataSetDefn(string nameDataSet)
      {
         // The new RDL definition is not inserted into the data set list here. That happens only
         // when the result is added to this collection, through OnCollectionChanged.
         var rdlDataSetDefn = _designParent.CreateRDLDataSetDefinition();
         var rdlDataSetName = new RdlEngine.Name(nameDataSet);
         rdlDataSetDefn.Name = rdlDataSetName;
         return new DesignDataSetDefn(_designParent, rdlDataSetDefn);
      }

      /// <summary>
      /// Replaces any references to rdlStartingDataSource in the entire Report with rdlEndingDataSource.
      /// </summary>
      /// <remarks>
      ///<para><!--$RdlSyntax$--></para>
      /// <para>Since the Report's list of DataSourceDefn objects may have changed at any time, method must manually
      /// crawl each of the DataSet's DataSourceReferences in order to infer the start and end indicies before
      /// replacing the references. There are a number of other places in the report that must be fixed up as well,
      /// since on DataRegions and Group have DataSetReference as an explicit property.</para>
      /// </remarks>
      public void ProcessDataSourceChange(DesignDataSourceDefn originalDataSource, DesignDataSourceDefn newDataSource)
      {
         // Each query is updated before the RDL-level references, so every data set sees the
         // change before the shared definitions are rewritten.
         foreach (var dataSet in this)
            dataSet.Query.ProcessDataSourceChange(originalDataSource, newDataSource);

         _rdlDataSets.ProcessDataSourceChange(originalDataSource.Name, newDataSource.Name);
      }

      /// <summary>
      /// Determines whether or not a DataSet exists with the specified name
      /// </summary>
      /// <param name="dataSetName">The name of the DataSet to look for</param>
      /// <returns><c>True</c> if and only if <c>dataSetName</c> matches the <c>Name</c> property of one
      /// of the items in the <c>DesignDataSetDefinitions</c> collection</returns>
      public bool ContainsNamedDataSet(string dataSetName)
      {
         // Null, empty and whitespace names never match, even if a data set has such a name.
         if (string.IsNullOrWhiteSpace(dataSetName))
            return false;     // Assert: no entry with null name ever needed

         foreach (var dataSet in this)
         {
            if (dataSet.Name == dataSetName)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Removes every data set whose query uses the named data source. Each removal raises a
      /// Remove change that also drops its name and aggregate scope.
      /// </summary>
      public void RemoveBySource(string dataSourceName)
      {
         if (string.IsNullOrWhiteSpace(dataSourceName))
            return;     // do not assume references to the default data source are null

         // The index only advances when nothing is removed, because RemoveAt shifts the next item
         // into slot i.
         for (int i = 0; i < Count;)
         {
            if (this[i].Query.DataSourceName == dataSourceName)
               RemoveAt(i);
            else
               ++i;
         }
      }

      /// <summary>
      /// Returns the first data set whose name matches exactly (ordinal, case-sensitive). A null
      /// name only matches a data set whose name is also null.
      /// </summary>
      public bool TryGetByName(string dataSetName, out DesignDataSetDefn namedDataSet)
      {
         foreach (var dataSet in this)
         {
            if (dataSet.Name == dataSetName)
            {
               namedDataSet = dataSet;
               return true;
            }
         }

         namedDataSet = null;
         return false;
      }

      /// <summary>
      /// Clears any DataSetName that names no data set in this report, both on the direct children
      /// and on children of every nested ReportItems element. Returns one line per cleared name, or
      /// null when nothing was cleared.
      /// </summary>
      public string RemoveMissingDataSetNames (XmlElement xmlReportItems)
      {
         StringBuilder removedDataSetsText = null;

         foreach (XmlNode xmlNode in xmlReportItems.ChildNodes)
            FixupDataSetName(xmlNode, ref removedDataSetsText);

         // GetElementsByTagName searches all descendants, so ReportItems at any depth are covered,
         // not just the first level.
         XmlNodeList elementsByTagName = xmlReportItems.GetElementsByTagName("ReportItems");

         foreach (XmlNode node in elementsByTagName)
         {
            XmlElement xmlElement = node as XmlElement;
            if (xmlElement != null)
            {
               foreach (XmlNode xmlNode in xmlElement.ChildNodes)
                  FixupDataSetName(xmlNode, ref removedDataSetsText);
            }
         }

         // A null result means nothing was removed, so callers can skip showing a message.
         return removedDataSetsText?.ToString();
      }

      public int IndexOf(string dataSetName)
      {
         DesignDataSetDefn namedDataSet;
         if (!TryGetByName(dataSetName, out namedDataSet))
            return -1;

         return IndexOf(namedDataSet);
      }

      /// <summary>
      /// Writes in the order of the RDL dictionary keys, not the order of this collection. Names
      /// without a design item, and internal data sets, are skipped.
      /// </summary>
      internal void ToXml(XmlWriter writer)
      {
         // The DataSets element is opened lazily, so nothing is written when no data set
         // qualifies.
         bool dataSetsStarted = false;
         foreach (string dataSetName in _rdlDataSets.Items.Keys)
         {
            DesignDataSetDefn designDataSet;
            if (TryGetByName(dataSetName, out designDataSet) && !ReportingDataProvider.IsInternalDataSet(designDataSet.Name))
            {
               if (!dataSetsStarted)
               {
                  writer.WriteStartElement("DataSets");
                  dataSetsStarted = true;
               }

               designDataSet.ToXml(writer);
            }
         }

         if (dataSetsStarted)
            writer.WriteEndElement();
      }

      #region ObservableCollection overrides

      protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         // The base constructor and the Add calls in this class's constructor run before
         // _rdlDataSets is assigned, so changes at that point are ignored.
         if (_rdlDataSets != null)        // can be called before construction is completed
         {
            DesignReport designReport = _designParent.GetDesignReport();
            DesignDataSetNames dataSetNames = designReport.DataSetNames;

            switch (e.Action)
            {
               case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                  if (e.NewItems != null)
                  {
                     // The RDL list follows the collection's indexes. Items added together go into
                     // consecutive positions starting at NewStartingIndex.
                     int insertIndex = e.NewStartingIndex;
                     foreach (DesignDataSetDefn ddsDefn in e.NewItems)
                     {
                        _rdlDataSets.Insert(insertIndex++, (RdlEngine.DataSetDefn)ddsDefn.Link);
                        dataSetNames.Add(ddsDefn.Name, ddsDefn);
                        designReport.AddAggregateScope(ddsDefn);
                        designReport.ProcessDataSetChange(ddsDefn, ddsDefn);
                     }
                  }
                  break;

               case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                  if (e.OldItems != null)
                  {
                     foreach (DesignDataSetDefn ddsDefn in e.OldItems)
                     {
                        // RDL entries, names and scopes are removed by name, so two data sets with
                        // the same name would both be affected.
                        _rdlDataSets.Remove(ddsDefn.Name);
                        dataSetNames.Remove(ddsDefn.Name);
                        designReport.RemoveAggregateScope(ddsDefn.Name);
                        designReport.ProcessDataSetChange(ddsDefn, null);
                     }
                  }
                  break;

               case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                  // Old
                  if (e.OldItems != null)
                  {
                     foreach (DesignDataSetDefn designDefn in e.OldItems)
                     {
                        // All old names are dropped first and the new names are re-added at the
                        // end of the case, so a rename or swap never leaves a stale or duplicate
                        // entry in dataSetNames.
                        dataSetNames.Remove(designDefn.Name);
                     }

                     // New
                     if (e.NewItems != null && e.OldItems.Count == e.NewItems.Count)
                     {
                        int count = e.OldItems.Count;
                        for (int i = 0; i < count; i++) // Can't use foreach here as we are doing paired items together checking for equality
                        {
                           // Just in case the collections don't contain the type we're expecting
                           DesignDataSetDefn oldDefn = e.OldItems[i] as DesignDataSetDefn;
                           DesignDataSetDefn newDefn = e.NewItems[i] as DesignDataSetDefn;

                           if (oldDefn != null && newDefn != null)
                           {
                              _rdlDataSets.Replace((RdlEngine.DataSetDefn)oldDefn.Link, (RdlEngine.DataSetDefn)newDefn.Link);
                              
                              // An aggregate scope is keyed by name, so it only has to move when
                              // the name changes.
                              if (oldDefn.Name != newDefn.Name)
                              {
                                 designReport.ReplaceAggregateScope(oldDefn.Name, newDefn);
                              }
                              
                              // Note that this data set may be replaced with ITSELF if the query change
                              // only involves a data source change. Don't waste time sending a dataset
                              // changed event in that case.
                              if (oldDefn != newDefn)
                              {
                                 designReport.ProcessDataSetChange(oldDefn, newDefn);
                              }
                           }
                        }
                     }
                     else
                     {
                        foreach (DesignDataSetDefn removedDefn in e.OldItems)
                        {
                           _rdlDataSets.Remove(removedDefn.Name);
                        }

                        foreach (DesignDataSetDefn addedDefn in e.NewItems)
                        {
                           // Appended at the end of the RDL list, so the RDL order may differ from
                           // the collection order after an unpaired replace.
                           _rdlDataSets.Add((RdlEngine.DataSetDefn)addedDefn.Link);
                        }
                        foreach (DesignDataSetDefn removedDefn in e.OldItems)
                        {
                           designReport.RemoveAggregateScope(removedDefn.Name);
                        }

                        if (e.NewItems != null)
                        {
                           foreach (DesignDataSetDefn addedDefn in e.NewItems)
                           {
                              designReport.AddAggregateScope(addedDefn);
                           }
                        }
                     }
                  }

                  // New
                  if (e.NewItems != null)
                  {
                     // All Datasets must be re-added
                     foreach (DesignDataSetDefn designDefn in e.NewItems)
                     {
                        dataSetNames.Add(designDefn.Name, designDefn);
                     }
                  }
                  break;

               case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                  // Scopes are removed using the RDL names before the RDL list is cleared, since
                  // after the clear those names are gone.
                  foreach (var keyVal in _rdlDataSets.Items)
                     designReport.RemoveAggregateScope(keyVal.Value.Name.Nm);
                  _rdlDataSets.Clear();
                  dataSetNames.Clear();
                  break;
            }
         }
      }
      #endregion

      #region IDocumentNodeCollection implementation

      public IDocumentPathNode DocumentParent
      {
         get => _designParent;
      }

      public int NodeCount => Count;

      public IDocumentPathNode GetDocumentNodeAt(int index)
      {
         // An index out of range gives null instead of throwing.
         if (index >= 0 && index < Count)
            return this[index];

         return null;
      }

      public void SetDocumentNodeAt(int index, IDocumentPathNode node)
      {
         // Nodes of another type, and indexes out of range, are ignored without any error.
         if (node is DesignDataSetDefn dataSet && index >= 0 && index < Count)
            this[index] = dataSet;
      }

      public int GetNodeIndex(IDocumentPathNode node)
      {
         if (node is DesignDataSetDefn dataSet)
            return IndexOf(dataSet);

         return -1;
      }

      public void InsertNodeAt(int index, IDocumentPathNode node)
      {
        if (node is DesignDataSetDefn dataSet)
        {
            // Any index at or past the end appends. A negative index is passed to Insert, which
            // throws.
            if (index >= Count)
              Add(dataSet);
            else
              Insert(index, dataSet);
         }
      }

      public void RemoveNodeAt(int index)
      {
         // Only the upper bound is checked. A negative index still reaches RemoveAt and throws.
         if (index < Count)
            RemoveAt(index);
      }

      private void FixupDataSetName (XmlNode xmlNode, ref StringBuilder removedDataSetsText)
      {
         XmlElement xmlElement = xmlNode as XmlElement;
         if (xmlElement != null)
         {
            // Only a DataSetName that is a direct child of the element is looked at. Deeper ones
            // are reached through the ReportItems pass in the caller.
            XmlElement xmlDataSetNameNode = xmlElement.SelectSingleNode ("DataSetName") as XmlElement;
            if (xmlDataSetNameNode != null)
            {
               string dataSetName = xmlDataSetNameNode.InnerText;
               DesignDataSetDefn namedDataSet;
               if (!TryGetByName(dataSetName, out namedDataSet))
               {
                  // Setting InnerText to null leaves the DataSetName element in place but empty.
                  xmlDataSetNameNode.InnerText = null;

                  string itemName;

                  if (xmlElement.HasAttribute("Name"))
                     itemName = xmlElement.GetAttribute("Name");
                  else
                     itemName = ReportingResourceHelper.GetResourceString("PasteDataSet_Unknown_DataRegionName");

                  string removedDataSetText = string.Format(ReportingResourceHelper.GetResourceString ("PasteDataSet_NameRemovedFormat"),
                                                               dataSetName,
                                                               itemName);

                  // The builder is created only on the first missing name. Every later message
                  // starts on a new line.
                  if (removedDataSetsText == null)
                     removedDataSetsText = new StringBuilder();
                  else
                     removedDataSetsText.AppendLine();

                  removedDataSetsText.Append(removedDataSetText);
               }
            }
         }
      }

      #endregion

      }
}
