using System;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;


namespace LormeNix.Reporting.DesignerModel
{
   /// <summary>
   /// A lot of our design items have no state of their own - all state is really in
   /// the underlying RDL object. This class hides some of the infrastructure that we 
   /// need for the listeners and responders, creating a common approach. This common 
   /// approach needs implementing in all the design classes. 
   /// </summary>
   [Serializable()]
   public class ObservableItem: INotifyPropertyChanged, ICloneable, IDocumentPathNode
   {
      BaseDesignItem _designParent;     // the design parent of this report item
      /// <summary>
      /// Set only by derived classes through the ClearInheritHints property.
      /// </summary>
      bool           _clearInheritHints; // this flags the hint display as not required - go find one from your parents

      #region Constructor
      /// <summary>
      /// Creates an instance of ObserverableItem. Called from derived classes
      /// </summary>
      /// <param name="parent"></param>
      public ObservableItem(
         BaseDesignItem parent)        // the design parent of this report item
      {
         _designParent = parent;
      }

      #endregion

      #region Public Properties
      /// <summary>
      /// gets/sets the design parent of this report item
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public BaseDesignItem DesignParent
      {
         get { return _designParent; }
         set
         {
            // Changing the parent raises no property change event.
            if (_designParent != value)
            {
               _designParent = value;
            }
         }
      }

      // Implementation of IDocumentPathNode. It needs implementing (even though here) to hide the items
      // from the tabbed grid windows
      [Expandable(ExpansionMode.NotVisible)]
      public virtual string DocumentNodeName
      {
         get { return DocumentPathHelper.GetName(this); }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public virtual IDocumentPathNode PathNodeParent
      {
         get { return _designParent; }
      }

      /// <summary>
      /// The base class reports itself as not populated; derived classes override this.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      internal virtual bool IsPopulated
      {
         get { return false; }
      }


      // This flags that the hint system should not fall back to the design parent for hints 
      [Expandable(ExpansionMode.NotVisible)]
      public bool ClearInheritHints
      {
         get { return _clearInheritHints; }
         protected set { _clearInheritHints = value; }
      }
      #endregion

      #region iNotifyPropertyChanged Members

      public virtual void OnParentPropertyChanged (
         string propertyName)          // the name of the changed property
      {
         if (_designParent != null)
         {
            _designParent.OnPropertyChanged (new PropertyChangedEventArgs (propertyName));
         }
      }

      /// <summary>
      /// We must pass handling of the property change event onto any more senior design item.
      /// </summary>
      /// <param name="propertyName"></param>
      public virtual void OnPropertyChanged (
         string propertyName)          // the name of the changed property
      {
         OnPropertyChanged (new PropertyChangedEventArgs (propertyName));
      }

      #endregion iNotifyPropertyChanged Members

      #region Instance Methods

      /// <summary>
      /// The two ToXml overloads call each other; each derived class must override one of them to
      /// break the cycle.
      /// </summary>
      internal virtual void ToXml(XmlWriter writer, bool forceOutput)
      {
         this.ToXml (writer);
      }
      internal virtual void ToXml (XmlWriter writer)
      {
         this.ToXml (writer, false);
      }


      /// <summary>
      /// Clones by writing this item to XML and reading it back through CreateFromXml. The base
      /// ToXml overloads only call each other, so a derived class must override at least one of
      /// them or this recurses until the stack overflows.
      /// </summary>
      public virtual object Clone()
      {
         StringBuilder builder = new StringBuilder();
         using (XmlWriter writer = XmlWriter.Create(builder))
         {
             // forceOutput is true so the whole item is written out even where a derived writer
             // would otherwise skip it.
             ToXml(writer, true);
         }

         // The copy is built from XML rather than memberwise, so the new design item gets its own
         // report definition object; the result is null when CreateFromXml cannot build a backing
         // object.
         ObservableItem retVal = CreateFromXml(builder.ToString()) as ObservableItem;

         return retVal;
      }

      // From an XML fragment, we create a new Type and then wrap a design object around it. Used, for example, in creating 
      // a copy of an existing design object.
      // In a similar fashion to the match in BaseDesignItem.VerifyDesign
      public object CreateFromXml(string xmlSource)
      {
         // Stays null, and null is returned, when this is neither a BaseDesignItem nor a
         // DesignRSize, so callers of CreateFromXml must handle a null result.
         object DesignItemInstance = null;

         XmlNode childNode = CreateRDLFragment(xmlSource);

         object RDLItemInstance = null;

         BaseDesignItem item = this as BaseDesignItem;

         if (item != null)
         {
            // Expression is matched by exact type, not by inheritance, because it needs a fourth
            // constructor argument (the expected type) that the generic reflective path below
            // cannot supply.
            if (item.Link.GetType() == typeof(Expression))
            {
               Expression rdlExpression = item.Link as Expression;

               RDLItemInstance = new Expression (GetOwnerReport(), rdlExpression.Parent, childNode, rdlExpression.ExpectedType);
            }
            else
            {
               // A missing constructor with the (ReportDefn, parent link, XmlNode) signature
               // surfaces here as MissingMethodException; the rethrow resets the stack trace to
               // this frame.
               try
               {
                  // Create the RDL object
                  RDLItemInstance = Activator.CreateInstance ( item.Link.GetType(),
                                                         BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                                                               new object[] {GetOwnerReport(), item.Link.Parent, childNode}, null );
               }
               catch (System.MissingMethodException e)
               {
                  throw e;
               }
            }
         }
         else
         {
            // An item that is not a BaseDesignItem has no Link of its own; a DesignRSize is
            // rebuilt from its Original text and RelativeDimension and is attached to the parent's
            // link. The parsed XML is not used on this path.
            DesignRSize designRSize = this as DesignRSize;

            if (designRSize != null)
            {
               RDLItemInstance = new RSize( GetOwnerReport(), GetRDLLink(), designRSize.Original, designRSize.RelativeDimension) as ReportLink;
            }
         }

         // Create the design object
         if (RDLItemInstance != null)
         {
            try
            {
               // The design type must have a constructor taking (BaseDesignItem parent, backing
               // object); non-public constructors are allowed. The copy shares this item's
               // DesignParent but is not added to any collection of the parent.
               DesignItemInstance = Activator.CreateInstance ( this.GetType(),
                                                               BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                                                               new object[] {DesignParent, RDLItemInstance}, null );
            }
            catch (System.MissingMethodException e)
            {
               throw e;
            }


         }

         return DesignItemInstance;
      }

      #endregion

      #region Supplying of dynamic design-time hints 
      /// <summary>
      /// This function supplies designtime hint text for appropriate context.
      /// Defined in base as property is not necessarily on derived class.
      /// </summary>
      /// <param name="propertyName">Name of the property to supply hint text for.</param>
      /// <returns>Empty if this instance doesn't supply hint text for specified property. Hint text otherwise.</returns>
      public virtual string SupplyDynamicHintText(string propertyName)
      {
         return string.Empty;
      }

      /// <summary>
      /// This function can be overridden by the various ObservableItem derivations.
      /// The preference is to always return a resource key; however in the cases where the
      /// description differs due to some other non-exposed state or value, then the description
      /// can be passed directly back.
      /// </summary>
      /// <param name="propertyName">The property in question.</param>
      /// <param name="defaultKey">The description resource key that is normally expected to be returned.</param>
      /// <returns>A description resource key or description text.</returns>
      public virtual string SupplyDynamicDescriptionKey(string propertyName, string defaultKey)
      {
         return defaultKey;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Returns true if the item is a parent of the sizing layout item i.e. a grouping within a 
      /// table.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      public static bool IsSizingLayoutItemParent(ObservableItem item)
      {
         if (item != null)
         {
            if (item is DesignRowGrouping)
            {
               return (item as DesignRowGrouping).IsDynamic;
            }
            else if (item is DesignColumnGrouping)
            {
               return (item as DesignColumnGrouping).IsDynamic;
            }

            return (item is DesignTableCell || 
                    item is DesignMatrixCell ||
                    item is DesignCorner     ||
                    item is DesignSubtotal || item is DesignStaticColumn || item is DesignStaticRow);
         }
         return false;
      }

      #endregion

      #region Helpers for creation of report definition xml fragments

      #region Public helpers

      internal static string ToXml (ObservableItem item)
      {
         StringBuilder builder = new StringBuilder();
         using (XmlWriter writer = XmlWriter.Create(builder))
         {
            item.ToXml(writer, true);
         }
         return builder.ToString();
      }

      public static XmlNode CreateRDLFragment (string rdlText)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml (rdlText);
         return doc.DocumentElement;
      }


      public static XmlNode CreateRDLCollection (string collectionName, System.Collections.IEnumerable observableItems)
      {
         StringBuilder builder = new StringBuilder();

         // create as element-less xml
         using (XmlWriter writer = XmlWriter.Create(builder))
         {
            writer.WriteStartElement(collectionName);
            foreach (object item in observableItems)
            {
               ObservableItem designItem = item as ObservableItem;
               if (designItem != null)
               {
                  designItem.ToXml(writer);
               }
            }
            writer.WriteEndElement();
         }

         // create a node from the xml fragment
         return ObservableItem.CreateRDLFragment(builder.ToString());
      }

      #endregion

      #region Designer classes and objects.

      protected internal DesignReport GetDesignReport()
      {
         DesignReport retVal;
         if (this is DesignReport)
         {
            retVal = this as DesignReport;
         }
         else
         {
            ObservableItem ancestor;
            if (TryFindAncestor(typeof(DesignReport), out ancestor))
            {
               retVal = ancestor as DesignReport;
            }
            else
            {
               retVal = null;
            }
         }

         return retVal;
      }

      #endregion

      #region Report definition helpers

      // when creating design classes we need to provide a backing NDLLink object 
      // - we may have this already, we may have to search in our parent items for it 
      protected internal ReportDefn GetOwnerReport()
      {
         // Returns null when this is not a BaseDesignItem and has no design parent; the Create
         // methods below pass that null straight to the backing object's constructor.
         ReportDefn retVal = null;

         // check we have our own link - else prevent loops to parent details as appropriate
         BaseDesignItem designItem = this as BaseDesignItem;

         if (designItem != null)
         {
            // Only the report item has no Link, so a null Link is taken to mean this is a
            // DesignReport; any other BaseDesignItem without a Link makes the cast return null and
            // throws NullReferenceException.
            if (designItem.Link == null)
            {
               retVal = (this as DesignReport).GetReportDefinition();
            }
            else
            {
               retVal = designItem.Link.OwnerReport;
            }
         }
         else if (_designParent != null)
         {
            retVal = _designParent.GetOwnerReport();
         }

         return retVal;
      }

      /// <summary>
      /// Finds the report definition object that a new fragment is attached under: this item's own
      /// Link, or for a non-BaseDesignItem the Link of its design parent.
      /// </summary>
      private ReportLink GetRDLLink()
      {
         ReportLink retVal = null;

         BaseDesignItem designItem = this as BaseDesignItem;
         if (designItem == null)
         {
            // see if we can get it from our Design item parent
            if (_designParent != null)
            {
               retVal = _designParent.Link;
            }
         }
         else
         {
            retVal = designItem.Link;
         }

         return retVal;
      }

      #region RDLLink creators

      internal EmbeddedImages CreateRDLEmbeddedImages()
      {
         // temporarily add a fake image to make the fragment XML valid
         const string tempXml = @"<EmbeddedImages>
            <EmbeddedImage Name=""FakeImage"">
               <MIMEType>image/png</MIMEType>
               <ImageData>iVBORw0K</ImageData>
            </EmbeddedImage>
         </EmbeddedImages>";
         XmlNode node = CreateRDLFragment(tempXml);
         EmbeddedImages images = new EmbeddedImages( GetOwnerReport(), GetRDLLink(), node );
         // Clearing the Items list leaves the XmlNode passed in unchanged, so any later use of
         // that node still sees the placeholder image.
         images.Items.Clear();                     // remove the fake image

         return images;
      }

      /// <summary>
      /// Create a EmbeddedValueLists instance without any value list
      /// </summary>
      internal EmbeddedValueLists CreateRDLEmbeddedValueLists()
      {
         const string tempXml = @"<EmbeddedValueLists>
            <EmbeddedValueList Name=""FakeList"">
               <DataType>String</DataType>
               <ParameterValues>
                  <ParameterValue>
                     <Value/>
                     <Label/>
                  </ParameterValue>
               </ParameterValues>
            </EmbeddedValueList>
         </EmbeddedValueLists>"; // create fragment with a fake value list
         XmlNode node = CreateRDLFragment(tempXml);
         EmbeddedValueLists valueLists = new EmbeddedValueLists( GetOwnerReport(), GetRDLLink(), node );
         valueLists.Items.Clear();                     // remove the fake value list

         return valueLists;
      }

      /// <summary>
      /// Create an RDL expression from a string
      /// </summary>
      /// <param name="text">An RDL expression</param>
      /// <returns></returns>
      internal Expression CreateRDLExpression(ExpressionType returnType, string text)    // RDL expression
      {
         return new Expression(GetOwnerReport(), GetRDLLink(), text, returnType);

      }

      internal Expression CreateRDLExpression (ExpressionType returnType)    // RDL expression
      {
         return new Expression (GetOwnerReport(), GetRDLLink(), string.Empty, returnType);
      }

      internal ExReportDefn CreateRDLExtendedReportDefinition()
      {
         XmlNode node = CreateRDLFragment (@"<LormeNixExtensions/>");
         return new ExReportDefn (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Drillthrough CreateRDLDrillThrough()
      {
         const string tempXml = @"<Drillthrough>
            <ReportName>FakeName</ReportName>
            <Parameters/>
         </Drillthrough>";
         XmlNode node = CreateRDLFragment (tempXml);
         return new Drillthrough (GetOwnerReport(), GetRDLLink(), node) { ReportName = string.Empty };
      }

      internal DrillthroughParameters CreateRDLDrillThroughParameters()
      {
         const string tempXml = @"<Parameters/>";
         XmlNode node = CreateRDLFragment (tempXml);
         return new DrillthroughParameters (GetOwnerReport(), GetRDLLink(), node);
      }

      internal DynamicRows CreateRDLDynamicRows()
      {
         // Throws NullReferenceException when no DesignReport is found, because owner is used
         // without a null check; CreateRDLGrouping is the only creator that checks.
         DesignReport owner = GetDesignReport();

         // Note: extra fields? 
         string defaultGroupName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignGrouping_DefaultName");
         // GenerateName is given the localized default name so the new grouping gets a name not
         // already used in the report.
         defaultGroupName = owner.DesignGroupingNames.GenerateName (defaultGroupName);

         string tempXml = string.Format (@"<DynamicRows>
            <Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>
            <ReportItems>
               <Line/>
            </ReportItems>
         </DynamicRows>", defaultGroupName);
         XmlNode node = CreateRDLFragment (tempXml);

         DynamicRows value = new DynamicRows (GetOwnerReport(), GetRDLLink(), node);

         // remove extra "Tab" items
         value.Grouping.GroupExpressions.Items.Clear();
         value.ReportItems.Items.Clear();

         return value;
      }

      internal DynamicCategories CreateRDLDynamicCategories()
      {
         DesignReport owner = GetDesignReport();

         // Note: extra fields? 
         string defaultGroupName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignGrouping_DefaultName");
         defaultGroupName = owner.DesignGroupingNames.GenerateName (defaultGroupName);

         string tempXml = string.Format (@"<DynamicCategories>
            <Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>
         </DynamicCategories>", defaultGroupName);
         XmlNode node = CreateRDLFragment (tempXml);

         DynamicCategories value = new DynamicCategories (GetOwnerReport(), GetRDLLink(), node);

         // remove extra "Tab" items
         value.Grouping.GroupExpressions.Items.Clear();

         return value;
      }

      internal DynamicColumns CreateRDLDynamicColumns()
      {
         DesignReport owner = GetDesignReport();

         // Note: extra fields? 
         string defaultGroupName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignGrouping_DefaultName");
         defaultGroupName = owner.DesignGroupingNames.GenerateName (defaultGroupName);

         string tempXml = string.Format (@"<DynamicColumns>
            <Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>
            <ReportItems>
               <Line/>
            </ReportItems>
         </DynamicColumns>", defaultGroupName);
         XmlNode node = CreateRDLFragment (tempXml);

         DynamicColumns value = new DynamicColumns (GetOwnerReport(), GetRDLLink(), node);

         // remove extra "Tab" items
         value.Grouping.GroupExpressions.Items.Clear();
         value.ReportItems.Items.Clear();

         return value;
      }

      internal DynamicSeries CreateRDLDynamicSeries()
      {
         DesignReport owner = GetDesignReport();

         // Note: extra fields? 
         string defaultGroupName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignGrouping_DefaultName");
         defaultGroupName = owner.DesignGroupingNames.GenerateName (defaultGroupName);

         string tempXml = string.Format (@"<DynamicSeries>
            <Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>
            <Label/>
         </DynamicSeries>", defaultGroupName);
         XmlNode node = CreateRDLFragment (tempXml);

         DynamicSeries value = new DynamicSeries (GetOwnerReport(), GetRDLLink(), node);

         // remove extra "Tab" items
         value.Grouping.GroupExpressions.Items.Clear();

         return value;
      }

      internal StaticColumns CreateRDLStaticColumns()
      {
         const string tempXml = @"<StaticColumns>
            <StaticColumn>
               <ReportItems>
                  <Line/>
               </ReportItems>
            </StaticColumn>
         </StaticColumns>";
         XmlNode node = CreateRDLFragment (tempXml);

         StaticColumns RDLItem = new StaticColumns (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();                     // clear the tab item

         return RDLItem;
      }

      internal StaticCategories CreateRDLStaticCategories()
      {
         const string tempXml = @"<StaticCategories>
            <StaticMember>
               <Label/>
            </StaticMember>
         </StaticCategories>";
         XmlNode node = CreateRDLFragment (tempXml);

         StaticCategories RDLItem = new StaticCategories (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();
         return RDLItem;
      }

      internal StaticMember CreateRDLStaticStaticMember()
      {
         const string tempXml = @"<StaticMember>
            <Label/>
         </StaticMember>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new StaticMember (GetOwnerReport(), GetRDLLink(), node);
      }

      internal StaticRows CreateRDLStaticRows()
      {
         const string tempXml = @"<StaticRows>
            <StaticRow>
               <ReportItems>
                  <Line/>
               </ReportItems>
            </StaticRow>
         </StaticRows>";
         XmlNode node = CreateRDLFragment (tempXml);

         StaticRows RDLItem = new StaticRows (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();                     // clear the tab item

         return RDLItem;
      }

      internal StaticSeries CreateRDLStaticSeries()
      {
         const string tempXml = @"<StaticSeries>
            <StaticMember>
               <Label/>
            </StaticMember>
         </StaticSeries>";
         XmlNode node = CreateRDLFragment (tempXml);

         StaticSeries RDLItem = new StaticSeries (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();
         return RDLItem;
      }

      internal Style CreateRDLStyle()
      {
         const string tempXml = @"<Style> 
            <BackgroundColor/>
            <BackgroundGradientType/>
            <BackgroundGradientEndColor/>
            <FontStyle/>
            <FontFamily/>
            <FontSize/>
            <FontWeight/>
            <Format/>
            <TextDecoration/>
            <TextAlign/>
            <VerticalAlign/>
            <Color/>
            <PaddingLeft/>
            <PaddingRight/>
            <PaddingTop/>
            <PaddingBottom/>
            <LineHeight/>
            <Direction/>
            <WritingMode/>
            <Language/>
            <UnicodeBiDirectional/>
            <Calendar/>
            <NumeralLanguage/>
            <NumeralVariant/>
         </Style>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Style (GetOwnerReport(), GetRDLLink(), node);
      }

      internal TableColumns CreateRDLTableColumns()
      {
         // The single TableColumn with an empty Width is kept; it is not cleared.
         const string tempXml = @"<TableColumns>
            <TableColumn>
               <Width/>
            </TableColumn>
         </TableColumns>";
         XmlNode node = CreateRDLFragment (tempXml);

         TableColumns RDLItem  = new TableColumns (GetOwnerReport(), GetRDLLink(), node );
         return RDLItem;
      }

      internal TableGroups CreateRDLTableGroups()
      {
         DesignReport owner = GetDesignReport();

         // A GUID gives a name that cannot clash with a real group, because constructing
         // TableGroups registers the group name in the owner's aggregate scope. owner is fetched
         // but not used.
         string defaultGroupName = "DummyGroup_" + Guid.NewGuid().ToString();
         string tempXml = string.Format (@"<TableGroups>
            <TableGroup>
               <Grouping Name=""{0}"">
                  <GroupExpressions>
                     <GroupExpression/>
                  </GroupExpressions>
               </Grouping>
            </TableGroup>
         </TableGroups>", defaultGroupName);

         XmlNode node = CreateRDLFragment (tempXml);

         ReportDefn scope = GetOwnerReport();

         TableGroups RDLItem  = new TableGroups ( scope, GetRDLLink(), node );

         // get rid of the (fake?) tab definition
         RDLItem.Items.Clear();

         // remove the fake, temporary group from the scope
         scope.LUAggrScope.Remove(defaultGroupName);

         return RDLItem;
      }

      internal TableRows CreateRDLTableRows()
      {
         const string tempXml = @"<TableRows>
            <TableRow>
               <Height>0pt</Height>
               <TableCells>
                  <TableCell>
                     <ReportItems>
                        <Line/>
                     </ReportItems>
                  </TableCell>
               </TableCells>
            </TableRow>
         </TableRows>";
         XmlNode node = CreateRDLFragment (tempXml);

         TableRows RDLItem  = new TableRows (GetOwnerReport(), GetRDLLink(), node );
         return RDLItem;
      }

      internal Title CreateRDLTitle()
      {
         const string tempXml = @"<Title>
            <Caption/>
         </Title>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Title (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ToggleImage CreateRDLToggleImage()
      {
         const string tempXml = @"<ToggleImage>
            <InitialState/>
         </ToggleImage>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new ToggleImage (GetOwnerReport(), GetRDLLink(), node);
      }

      internal CategoryAxis CreateRDLCategoryAxis()
      {
         const string tempXml = @"<CategoryAxis/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new CategoryAxis (GetOwnerReport(), GetRDLLink(), node);
      }

      /// <summary>
      /// Create CategoryGroupings RDLItem without any grouping
      /// </summary>
      /// <returns>CategoryGroupings RDLItem</returns>
      internal CategoryGroupings CreateRDLCategoryGroupings()
      {
         const string tempXml = @"<CategoryGroupings>
            <CategoryGrouping>
               <StaticCategories>
                  <StaticMember>
                     <Label/>
                  </StaticMember>
               </StaticCategories>
            </CategoryGrouping>
         </CategoryGroupings>";
         XmlNode node = CreateRDLFragment (tempXml);

         CategoryGroupings RDLItem = new CategoryGroupings (GetOwnerReport(), GetRDLLink(), node);

         RDLItem.Items.Clear();           // clear any tag

         return RDLItem;
      }

      internal CategoryGrouping CreateRDLCategoryGrouping()
      {
         const string tempXml = @"<CategoryGrouping>
            <StaticCategories>
               <StaticMember>
                  <Label/>
               </StaticMember>
            </StaticCategories>
         </CategoryGrouping>";
         XmlNode node = CreateRDLFragment (tempXml);

         CategoryGrouping RDLItem = new CategoryGrouping (GetOwnerReport(), GetRDLLink(), node);

         // clear any tag
         RDLItem.StaticCategories.Items.Clear();

         return RDLItem;
      }

      internal ChartData CreateRDLChartData()
      {
         const string tempXml = @"<ChartData>
            <ChartSeries>
               <DataPoints>
                  <DataPoint>
                     <DataValues>
                        <DataValue>
                           <Value/>
                        </DataValue>
                     </DataValues>
                  </DataPoint>
               </DataPoints>
            </ChartSeries>
         </ChartData>";
         XmlNode node = CreateRDLFragment (tempXml);

         ChartData RDLItem =  new ChartData (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();

         return RDLItem;
      }

      internal ChartGridLines CreateRDLChartGridLines()
      {
         const string tempXml = @"<ChartGridLines/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new ChartGridLines (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Code CreateRDLCode()
      {
         const string tempXml = @"<Code/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Code (GetOwnerReport(), GetRDLLink(), node);
      }

      internal StyleBackgroundImage CreateRDLStyleBackgroundImage()
      {
         const string tempXml = @"<BackgroundImage>
            <Source>Inherited</Source>
            <Value/>
            <MIMEType/>
            <BackgroundRepeat/>
         </BackgroundImage>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new StyleBackgroundImage (GetOwnerReport(), GetRDLLink(), node);
      }

      internal StyleBorderColor CreateRDLStyleBorderColour()
      {
         const string tempXml = @"<BorderColor>
            <Default/>
            <Left/>
            <Right/>
            <Top/>
            <Bottom/>
         </BorderColor>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new StyleBorderColor (GetOwnerReport(), GetRDLLink(), node);
      }

      internal StyleBorderStyle CreateRDLStyleBorderStyle()
      {
         const string tempXml = @"<BorderStyle>
            <Default/>
            <Left/>
            <Right/>
            <Top/>
            <Bottom/>
         </BorderStyle>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new StyleBorderStyle (GetOwnerReport(), GetRDLLink(), node);
      }

      internal StyleBorderWidth CreateRDLStyleBorderWidth()
      {
         const string tempXml = @"<BorderWidth>
            <Default/>
            <Left/>
            <Right/>
            <Top/>
            <Bottom/>
         </BorderWidth>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new StyleBorderWidth (GetOwnerReport(), GetRDLLink(), node);
      }

      /// <summary>
      /// Create DataValues RDLItem without any DataValue
      /// </summary>
      /// <returns>DataValues RDLItem</returns>
      internal DataValues CreateRDLDataValues()
      {
         const string tempXml = @"<DataValues>
            <DataValue>
               <Value/>
            </DataValue>
         </DataValues>";
         XmlNode node = CreateRDLFragment (tempXml);

         DataValues RDLItem =  new DataValues (GetOwnerReport(), GetRDLLink(), node);
         // remove any tag
         RDLItem.Items.Clear();

         return RDLItem;
      }

      /// <summary>
      /// Create DataPoints RDLItem without any DataPoint
      /// </summary>
      /// <returns>DataPoints RDLItem</returns>
      internal DataPoints CreateRDLDataPoints()
      {
         const string tempXml = @"<DataPoints>
            <DataPoint>
               <DataValues>
                  <DataValue>
                     <Value/>
                  </DataValue>
               </DataValues>
            </DataPoint>
         </DataPoints>";

         XmlNode node = CreateRDLFragment (tempXml);

         DataPoints RDLItem =  new DataPoints (GetOwnerReport(), GetRDLLink(), node);
         // remove any tag
         RDLItem.Items.Clear();

         return RDLItem;
      }

      /// <summary>
      /// Create DataPoint RDLItem
      /// </summary>
      /// <returns>DataPoint RDLItem</returns>
      internal DataPoint CreateRDLDataPoint()
      {
         const string tempXml = "<DataPoint></DataPoint>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new DataPoint (GetOwnerReport(), GetRDLLink(), node);
      }

      internal DataLabel CreateRDLDataLabel()
      {
         const string tempXml = @"<DataLabel>
            <Offset>2pt</Offset>
           </DataLabel>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new DataLabel (GetOwnerReport(), GetRDLLink(), node);
      }

      internal LormeNix.Reporting.ReportEngine.Core.Action CreateRDLAction()
      {
         const string tempXml = @"<Action/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new LormeNix.Reporting.ReportEngine.Core.Action (GetOwnerReport(), GetRDLLink(), node);
      }

      internal LormeNix.Reporting.ReportEngine.Core.Axis CreateRDLAxis()
      {
         const string tempXml = @"<Axis/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new LormeNix.Reporting.ReportEngine.Core.Axis (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Body CreateRDLBody()
      {
         const string tempXml = @"<Body>
            <Height>0pt</Height>
         </Body>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Body (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Marker CreateRDLMarker()
      {
         const string tempXml = @"<Marker/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Marker (GetOwnerReport(), GetRDLLink(), node);
      }

      internal MatrixCells CreateRDLMatrixCells()
      {
         const string tempXml = @"<MatrixCells>
            <MatrixCell>
               <ReportItems>
                  <Line/>
               </ReportItems>
            </MatrixCell>
         </MatrixCells>";
         XmlNode node = CreateRDLFragment (tempXml);

         MatrixCells tableCells = new MatrixCells (GetOwnerReport(), GetRDLLink(), node);
         tableCells.Items.Clear();                     // clear the tab item

         return tableCells;
      }

      internal MatrixColumns CreateRDLMatrixColumns()
      {
         const string tempXml = @"<MatrixColumns>
            <MatrixColumn>
               <MatrixCells>
                  <MatrixCell>
                     <ReportItems>
                        <Line/>
                     </ReportItems>
                  </MatrixCell>
               </MatrixCells>
            </MatrixColumn>
         </MatrixColumns>";
         XmlNode node = CreateRDLFragment (tempXml);

         MatrixColumns tableCells = new MatrixColumns (GetOwnerReport(), GetRDLLink(), node);
         tableCells.Items.Clear();                     // clear the tab item

         return tableCells;
      }

      internal MatrixRows CreateRDLMatrixRows()
      {
         const string tempXml = @"<MatrixRows>
            <MatrixRow>
               <MatrixCells>
                  <MatrixCell>
                     <ReportItems>
                        <Line/>
                     </ReportItems>
                  </MatrixCell>
               </MatrixCells>
            </MatrixRow>
         </MatrixRows>";
         XmlNode node = CreateRDLFragment (tempXml);

         MatrixRows tableCells = new MatrixRows (GetOwnerReport(), GetRDLLink(), node);
         tableCells.Items.Clear();                     // clear the tab item

         return tableCells;
      }

      /// <summary>
      /// create an new data source definition object - specific to the report owner
      /// </summary>
      /// <returns></returns> 
      internal DataSourceDefn CreateRDLDataSourceDefinition()
      {
         const string tempXml = @"<DataSource Name=""NewDataSource"">
            <ConnectionProperties>
               <ConnectString/>
               <DataProvider/>
            </ConnectionProperties>
         </DataSource>";

         XmlNode node = CreateRDLFragment (tempXml);

         return new DataSourceDefn (GetOwnerReport(), GetRDLLink(), node);
      }

      internal DataSourcesDefn CreateRDLDataSourceDefinitions()// create a new data sources collection - specific to the report owner
      {
         const string tempXml = @"<DataSources>
            <DataSource Name=""NewDataSource"">
               <ConnectionProperties>
                  <ConnectString/>
                  <DataProvider/>
               </ConnectionProperties>
            </DataSource>
         </DataSources>";
         XmlNode node = CreateRDLFragment (tempXml);

         DataSourcesDefn dataSourcesDataSources = new DataSourcesDefn (GetOwnerReport(), GetRDLLink(), node);
         // DataSourcesDefn is cleared through its own Clear method rather than through an Items
         // list.
         dataSourcesDataSources.Clear();            // removed 'fake' entry

         return dataSourcesDataSources;
      }

      internal DataSetsDefn CreateRDLDataSetDefinitions()   // create a new datasets collection - specific to the report owner
      {
         const string tempXml = @"<DataSets/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new DataSetsDefn(GetOwnerReport(), GetRDLLink(), node);
      }

      internal DataSetDefn CreateRDLDataSetDefinition()     // create a new dataset, used for both dataset and legends
      {
         const string tempXml = @"<DataSetDefinition/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new DataSetDefn (GetOwnerReport(), GetRDLLink(), node);
      }

      /// <summary>
      /// Creates a DataSetReference object
      /// </summary>
      /// <returns></returns>
      internal DataSetReference CreateRDLDataSetReference()
      {
         string tempXml = @"<DataSetReference>
            <DataSetName>DummyDataSet</DataSetName>
            <ValueField>None</ValueField>
         </DataSetReference>";
         XmlNode node = CreateRDLFragment (tempXml);

         // The fragment needs non-empty placeholder values to parse; the object initializer blanks
         // them once the object is built.
         return new DataSetReference (GetOwnerReport(), GetRDLLink(), node)
         {
            DataSetName = string.Empty,
            ValueField = string.Empty
         };
      }

      internal PageBreakVisibility CreateRDLPageBreakVisibility()
      {
         const string tempXml = @"<PageBreakVisibility/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new PageBreakVisibility (GetOwnerReport(), GetRDLLink(), node);
      }

      internal PageFooter CreateRDLPageFooter()
      {
         const string tempXml = @"<PageFooter>
            <Height>0pt</Height>
         </PageFooter>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new PageFooter (GetOwnerReport(), GetRDLLink(), node);
      }

      internal PageHeader CreateRDLPageHeader()
      {
         const string tempXml = @"<PageHeader>
            <Height>0pt</Height>
         </PageHeader>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new PageHeader (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ParameterValue CreateRDLParameterValueHeader()
      {
         const string tempXml = @"<ParameterValue>
            <Value/>
            <Label/>
         </ParameterValue>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new ParameterValue (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ParameterValues CreateRDLParameterValues()
      {
         const string tempXml = @"<ParameterValues>
            <ParameterValue>
               <Value/>
               <Label/>
            </ParameterValue>
         </ParameterValues>";
         XmlNode node = CreateRDLFragment (tempXml);

         ParameterValues values = new ParameterValues (GetOwnerReport(), GetRDLLink(), node);
         values.Items.Clear();                     // clear the tab item

         return values;
      }

      internal PlotArea CreateRDLPlotArea()
      {
         const string tempXml = @"<PlotArea>
            <Style> 
               <BackgroundColor/>
               <BackgroundGradientType/>
               <BackgroundGradientEndColor/>
               <FontStyle/>
               <FontFamily/>
               <FontSize/>
               <FontWeight/>
               <Format/>
               <TextDecoration/>
               <TextAlign/>
               <VerticalAlign/>
               <Color/>
               <PaddingLeft/>
               <PaddingRight/>
               <PaddingTop/>
               <PaddingBottom/>
               <LineHeight/>
               <Direction/>
               <WritingMode/>
               <Language/>
               <UnicodeBiDirectional/>
               <Calendar/>
               <NumeralLanguage/>
               <NumeralVariant/>
            </Style>
         </PlotArea>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new PlotArea (GetOwnerReport(), GetRDLLink(), node);
      }

      internal CustomColours CreateRDLCustomColours() // create design object backed by custom colours collection
      {
         string tempXml = @"<CustomColours>
            <CustomColour>
               <Expression/>
            </CustomColour>
         </CustomColours>";
         XmlNode node = CreateRDLFragment (tempXml);

         CustomColours customColours = new CustomColours (GetOwnerReport(), GetRDLLink(), node);
         customColours.Items.Clear();                     // clear the tab item

         return customColours;

      }

      internal PlotStyle CreateRDLPlotStyle() // create design object backed by plot style
      {
         const string tempXml = @"<PlotStyle>
            <Style>
               <BackgroundColor/>
               <BackgroundGradientType/>
               <BackgroundGradientEndColor/>
               <FontStyle/>
               <FontFamily/>
               <FontSize/>
               <FontWeight/>
               <Format/>
               <TextDecoration/>
               <TextAlign/>
               <VerticalAlign/>
               <Color/>
               <PaddingLeft/>
               <PaddingRight/>
               <PaddingTop/>
               <PaddingBottom/>
               <LineHeight/>
               <Direction/>
               <WritingMode/>
               <Language/>
               <UnicodeBiDirectional/>
               <Calendar/>
               <NumeralLanguage/>
               <NumeralVariant/>
               <BorderColor>
                  <Default>Black</Default>
               </BorderColor>
               <BorderStyle>
                  <Default>Solid</Default>
               </BorderStyle>
               <BorderWidth>
                  <Default>1pt</Default>
               </BorderWidth>
            </Style>
         </PlotStyle>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new PlotStyle (GetOwnerReport(), GetRDLLink(), node);

      }

      internal Filters CreateRDLFilters() // create design object backed by filters collection
      {
         const string tempXml = @"<Filters>
            <Filter>
               <FilterExpression/>
               <Operator>Equal</Operator>
               <FilterValues>
                  <FilterValue/>
               </FilterValues>
            </Filter>
         </Filters>";
         XmlNode node = CreateRDLFragment (tempXml);

         Filters filters = new Filters (GetOwnerReport(), GetRDLLink(), node);
         filters.Items.Clear();                     // clear the tab item

         return filters;
      }

      internal FilterValues CreateRDLFilterValues()
      {
         const string tempXml = @"<FilterValues>
            <FilterValue/>
         </FilterValues>";
         XmlNode node = CreateRDLFragment (tempXml);

         FilterValues values = new FilterValues (GetOwnerReport(), GetRDLLink(), node);
         values.Items.Clear();                     // clear the tab item

         return values;
      }

      internal Fields CreateRDLFields()   // create design object backed by dataset fields container (not the dataset fields)
      {
         const string tempXml = @"<Fields/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Fields (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Query CreateRDLQuery()
      {
         const string tempXml = @"<Query>
            <DataSourceName/>
         </Query>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Query (GetOwnerReport(), GetRDLLink(), node);
      }

      internal QueryParameters CreateRDLQueryParameters()   // create design object backed by queryparameter
      {
         const string tempXml = @"<QueryParameters>
            <QueryParameter Name=""DummyParameter"">
               <Value/>
            </QueryParameter>
         </QueryParameters>";
         XmlNode node = CreateRDLFragment (tempXml);

         QueryParameters queryParameters = new QueryParameters (GetOwnerReport(), GetRDLLink(), node);
         queryParameters.Items.Clear();                     // clear the tab item

         return queryParameters;
      }

      internal Classes CreateRDLClasses()
      {
         const string tempXml = @"<Classes>
            <Class>
               <ClassName>DummyClass</ClassName>
               <InstanceName>DummyInstance</InstanceName>
            </Class>
         </Classes>";
         XmlNode node = CreateRDLFragment (tempXml);

         Classes classes = new Classes (GetOwnerReport(), GetRDLLink(), node);
         classes.Items.Clear();                     // clear the tab item

         return classes;
      }

      internal CodeModules CreateRDLCodeModules()
      {
         const string tempXml = @"<CodeModules>
            <CodeModule/>
         </CodeModules>";
         XmlNode node = CreateRDLFragment (tempXml);

         CodeModules modules = new CodeModules (GetOwnerReport(), GetRDLLink(), node);
         modules.Items.Clear();                     // clear the tab item

         return modules;
      }

      internal ColumnGroupings CreateRDLColumnGroupings()
      {
         const string tempXml = @"<ColumnGroupings>
            <ColumnGrouping>
               <Height>0pt</Height>
               <StaticColumns>
                  <StaticColumn>
                     <ReportItems>
                        <Line/>
                     </ReportItems>
                  </StaticColumn>
               </StaticColumns>
            </ColumnGrouping>
         </ColumnGroupings>";
         XmlNode node = CreateRDLFragment (tempXml);

         ColumnGroupings RDLItem = new ColumnGroupings (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();           // clear any tab item

         return RDLItem;
      }

      internal ConnectionProperties CreateRDLConnectionProperties()
      {
         const string tempXml = @"<ConnectionProperties>
            <ConnectString/>
            <DataProvider/>
         </ConnectionProperties>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new ConnectionProperties (GetOwnerReport(), GetRDLLink(), node);

      }

      internal Corner CreateRDLCorner()
      {
         const string tempXml = @"<Corner/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Corner (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Custom CreateRDLCustom()
      {
         const string tempXml = @"<Custom/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Custom (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Details CreateRDLDetails()
      {
         const string tempXml = @"<Details>
            <TableRows>
               <TableRow>
                  <Height>0pt</Height>
                  <TableCells>
                  </TableCells>
               </TableRow>
            </TableRows>
         </Details>";
         XmlNode node = CreateRDLFragment (tempXml);

         Details ddRDL = new Details (GetOwnerReport(), GetRDLLink(), node);
         ddRDL.TableRows.Items.Clear();

         return ddRDL;
      }

      internal DefaultValue CreateRDLDefaultValue(ExpressionType expectedType)
      {
         const string tempXml = @"<DefaultValue/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new DefaultValue (GetOwnerReport(), GetRDLLink(), node, expectedType);
      }

      internal Footer CreateRDLFooter()
      {
         const string tempXml = @"<Footer>
            <TableRows>
               <TableRow>
                  <Height>0pt</Height>
                  <TableCells>
                  </TableCells>
               </TableRow>
            </TableRows>
         </Footer>";
         XmlNode node = CreateRDLFragment (tempXml);

         Footer footerRDL = new Footer (GetOwnerReport(), GetRDLLink(), node);
         footerRDL.TableRows.Items.Clear();

         return footerRDL;
      }

      internal Grouping CreateRDLGrouping ()
      {
         DesignReport owner = GetDesignReport();
         // Returns null when no DesignReport ancestor exists, because GenerateName needs the
         // report's grouping name list.
         if (owner != null)
         {
            string defaultGroupName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignGrouping_DefaultName");
            defaultGroupName = owner.DesignGroupingNames.GenerateName (defaultGroupName);

            string tempXml = string.Format (@"<Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>", defaultGroupName);

            XmlNode node = CreateRDLFragment (tempXml);

            Grouping RDLItem  = new Grouping (GetOwnerReport(), GetRDLLink(), node);

            // get rid of the additional tab item
            RDLItem.GroupExpressions.Items.Clear();

            return RDLItem;
         }
         return null;
      }

      internal Header CreateRDLHeader()
      {
         const string tempXml = @"<Header>
            <TableRows>
               <TableRow>
                  <Height>0pt</Height>
                  <TableCells>
                  </TableCells>
               </TableRow>
            </TableRows>
         </Header>";
         XmlNode node = CreateRDLFragment (tempXml);

         Header headerRDL = new Header (GetOwnerReport(), GetRDLLink(), node);
         headerRDL.TableRows.Items.Clear();

         return headerRDL;
      }

      internal GroupExpressions CreateRDLGroupExpressions()
      {
         const string tempXml = @"<GroupExpressions>
            <GroupExpression/>
         </GroupExpressions>";
         XmlNode node = CreateRDLFragment (tempXml);

         GroupExpressions RDLItem  = new GroupExpressions (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();                     // clear the tab item

         return RDLItem;
      }

      internal Legend CreateRDLLegend()
      {
         const string tempXml = @"<Legend/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Legend (GetOwnerReport(), GetRDLLink(), node);
      }

      internal SeriesGroupings CreateRDLSeriesGroupings()
      {
         const string tempXml = @"<SeriesGroupings>
            <SeriesGrouping/>
         </SeriesGroupings>";
         XmlNode node = CreateRDLFragment (tempXml);

         SeriesGroupings RDLItem = new SeriesGroupings (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();

         return RDLItem;
      }

      internal SeriesGrouping CreateRDLSeriesGrouping()
      {
         const string tempXml = @"<SeriesGrouping/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new SeriesGrouping (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Sorting CreateRDLSorting()
      {
         const string tempXml = @"<Sorting>
            <SortBy>
               <SortExpression/>
            </SortBy>
         </Sorting>";
         XmlNode node = CreateRDLFragment (tempXml);

         Sorting RDLItem = new Sorting (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();           // clear any tab item

         return RDLItem;
      }

      internal Visibility CreateRDLVisibility()
      {
         const string tempXml = @"<Visibility/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new Visibility (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ValidValues CreateRDLValidValues()
      {
         const string tempXml = @"<ValidValues>
            <DataSetReference>
               <DataSetName>DummyDataSet</DataSetName>
               <ValueField>None</ValueField>
            </DataSetReference>
         </ValidValues>";
         XmlNode node = CreateRDLFragment (tempXml);

         // DataSetReference is filled through a nested object initializer, so it sets properties
         // on the reference the constructor already created instead of assigning a new one.
         return new ValidValues (GetOwnerReport(), GetRDLLink(), node)
         {
            ValuesSourceType = ValueSourceType.None,
            DataSetReference =
            {
               DataSetName = string.Empty,
               LabelField = string.Empty,
               ValueField = string.Empty
            }
         };
      }

      internal ActivePreviewValues CreateRDLActivePreviewValues()
      {
         const string tempXml = @"<ActivePreviewValues>
            <DataSetReference>
               <DataSetName>DummyDataSet</DataSetName>
               <ValueField>None</ValueField>
            </DataSetReference>
         </ActivePreviewValues>";
         XmlNode node = CreateRDLFragment (tempXml);

         // As in CreateRDLValidValues, the placeholder fields are blanked once the object is built.
         return new ActivePreviewValues (GetOwnerReport(), GetRDLLink(), node)
         {
            ValuesSourceType = ValueSourceType.None,
            DataSetReference =
            {
               DataSetName = string.Empty,
               LabelField = string.Empty,
               ValueField = string.Empty
            }
         };
      }

      internal StandardValueListReference CreateRDLStandardValueListReference()
      {
         const string tempXml = @"<StandardValueListReference>
            <DataSourceName>DummyDataSource</DataSourceName>
            <StandardValueListName>DummyListName</StandardValueListName>
           </StandardValueListReference>";

         XmlNode node = CreateRDLFragment (tempXml);

         return new StandardValueListReference (GetOwnerReport(), GetRDLLink(), node)
         {
            DataSourceName = string.Empty,
            ListName = string.Empty,
         };
      }

      internal FileNameListReference CreateRDLFileNameListReference()
      {
         const string tempXml = @"<FileNameListReference/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new FileNameListReference (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ValueAxis CreateRDLValueAxis()
      {
         const string tempXml = @"<ValueAxis/>";
         XmlNode node = CreateRDLFragment (tempXml);

         return new ValueAxis (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Values CreateRDLValues(ExpressionType expectedType)
      {
         const string tempXml = @"<Values>
            <Value/>
         </Values>";
         XmlNode node = CreateRDLFragment (tempXml);
         Values values = new Values (GetOwnerReport(), GetRDLLink(), node, expectedType);

         // clear the tab item
         values.Items.Clear();

         return values;
      }

      internal SubReportParameters CreateRDLSubreportParameters()
      {
         XmlNode node = CreateRDLFragment (@"<SubreportParameters/>");
         return new SubReportParameters (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Subtotal CreateRDLSubTotal()
      {
         string tempXml = @"<Subtotal>
            <ReportItems>
               <Line/>
            </ReportItems>
         </Subtotal>";
         XmlNode node = CreateRDLFragment (tempXml);

         Subtotal RDLItem = new Subtotal(GetOwnerReport(), GetRDLLink(), node);
         RDLItem.ReportItems.Items.Clear();  // clear any tab entry

         return RDLItem;
      }

      internal StyleManager CreateRDLStyleManager()
      {
         XmlNode node = CreateRDLFragment (@"<StyleManager/>");
         return new StyleManager (GetOwnerReport(), GetRDLLink(), node);
      }

      internal Styles CreateRDLStyles()
      {
         XmlNode node = CreateRDLFragment (@"<Styles/>");
         return new Styles (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ReportItems CreateRDLReportItems()
      {
         const string tempXml = @"<ReportItems>
            <Line/>
         </ReportItems>";
         XmlNode node = CreateRDLFragment (tempXml);

         ReportItems items = new ReportItems (GetOwnerReport(), GetRDLLink(), node);

         // tech specs say tey should not be any - so get rid of the additional tab item
         items.Items.Clear();

         return items;
      }

      /// <summary>
      /// Create a ReportPages object with a single blank page
      /// </summary>
      internal ReportPages CreateRDLReportPages()
      {
         // The first page name is the localized resource plus the digit 1; the page is kept, so
         // the collection starts with one page. The name sits inside a single-quoted attribute, so
         // a resource string holding an apostrophe would break the XML.
         string newPageName = Resources.ReportingResourceHelper.GetResourceString ("DesignerModel_DesignReportPage_DesignName") + 1.ToString();
         string tempXml = String.Format ( CultureInfo.InvariantCulture, 
                                          @"<ReportPages>
               <ReportPage Name='{0}'>
                  <Body>
                     <Height>0pt</Height>
                  </Body>
               </ReportPage>
            </ReportPages>",
            newPageName);
         XmlNode node = CreateRDLFragment (tempXml);
         return new ReportPages (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ReportParameter CreateRDLReportParameter (string name )// string constainting rdl report parameter(s)
      {
         // name is inserted into the attribute unescaped; a value holding a double quote, an
         // ampersand or a less-than sign makes LoadXml throw XmlException.
         string tempXml = string.Format (@"<ReportParameter Name=""{0}"">
            <DataType>String</DataType>
         </ReportParameter>", name);

         XmlNode node = CreateRDLFragment (tempXml);
         return new ReportParameter (GetOwnerReport(), GetRDLLink(), node);
      }

      internal ReportParameters CreateRDLReportParameters()      // string constainting rdl report parameter(s)
      {
         const string tempXml = @"<ReportParameters>
            <ReportParameter Name=""DummyParameter"">
               <DataType>String</DataType>
            </ReportParameter>
         </ReportParameters>";
         XmlNode node = CreateRDLFragment (tempXml);

         ReportParameters reportParameters = new ReportParameters (GetOwnerReport(), GetRDLLink(), node);
         reportParameters.Items.Clear();                     // removed temporarily added paramter

         return reportParameters;
      }

      internal ReportSettingDefinitions CreateRDLReportSettingDefinitions()         // string constainting rdl report parameter(s)
      {
         const string tempXml = @"<ReportSettingDefinitions/>";
         XmlNode node = CreateRDLFragment (tempXml);

         ReportSettingDefinitions reportSettings = new ReportSettingDefinitions (GetOwnerReport(), GetRDLLink(), node);
         reportSettings.Items.Clear();                     // removed temporarily any entries

         return reportSettings;
      }

      internal RowGroupings CreateRDLRowGroupings()
      {
         const string tempXml = @"<RowGroupings>
            <RowGrouping>
               <Width>0pt</Width>
            </RowGrouping>
         </RowGroupings>";
         XmlNode node = CreateRDLFragment (tempXml);

         RowGroupings RDLItem = new RowGroupings (GetOwnerReport(), GetRDLLink(), node);
         RDLItem.Items.Clear();           // clear any tab item

         return RDLItem;
      }

      internal RSize CreateRDLRSize ( RelativeTo relativeTo )             // relative dimension as a string
      {
         return RSize.CreateEmpty (GetOwnerReport(), GetRDLLink(), relativeTo);
      }

      internal PrecalculatedValues CreateRDLPrecalculatedValues()
      {
         // The fragment node is null here, unlike the other creators; PrecalculatedValues has to
         // accept a null node.
         return new PrecalculatedValues (GetOwnerReport(), GetRDLLink(), null);
      }


      #endregion

      #endregion


      #endregion

      #region Derived class helpers

      /// <summary>
      /// Remove a named property from the supplied collection.
      /// </summary>
      /// <param name="properties">A collection of DesignProperty instances.</param>
      /// <param name="propertyName">A property's name value.</param>
      /// <param name="propertyType">A type used to locate duplicate names - e.g. ReportLinkInfo in System.dll v SizeEx in Core.</param>
      protected static void RemoveProperty ( List<DesignProperty> properties, string propertyName, Type propertyType )
      {
         // find the property in the collection with the same name
         int index = -1;
         // i holds the Count captured once before the loop; the loop stops at the first match
         // because index is then no longer negative.
         for ( int i = properties.Count, j = 0; (index < 0) && (j < i); j++ )
         {
            // securely identify a candidate
            if ( (properties[j].Property.Name == propertyName) && 
                 (properties[j].Property.PropertyType == propertyType) )
            {
               index = j;
            }
         }

         // if the candidate was located, remove it
         if ( index >= 0 )
         {
            properties.RemoveAt ( index );
         }
      }

      /// <summary>
      /// Remove all properties from the supplied collection that match
      /// the supplied category.
      /// </summary>
      /// <param name="properties">A collection of DesignProperty instances.</param>
      /// <param name="categoryKey">The resource key for a category.</param>
      protected static void RemoveCategoryProperties ( List<DesignProperty> properties, string categoryKey )
      {
         // filter the property collection, removing any with a category that is equal to the
         // supplied value
         int i = 0;
         // i is advanced only when nothing was removed, because RemoveAt moves the next element
         // into slot i.
         while ( i < properties.Count )
         {
            if ( properties[i].Property.Category == categoryKey )
            {
               properties.RemoveAt ( i );
            }
            else
            {
               i++;
            }
         }
      }

      #endregion

      #region IResolveStyle Members

      /// <summary>
      /// Produces an object that can be used to navigate the document structure
      /// above and independent of this particular path node.
      /// </summary>
      /// <returns>An object that that can be used to traverse the path hierarchy.</returns>
      public virtual BaseDesignItem GetDocumentPathRoot()
      {
         // The walk up the path stops at the first node that has no path parent, and null is
         // returned in that case.
         return PathNodeParent == null ? null : PathNodeParent.GetDocumentPathRoot();
      }

      #endregion

      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the local property change, marks the owning report as modified and
      /// lets the parent items know about the change.
      /// </summary>
      /// <param name="e"></param>
      public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         // always run the local property changed code - in the future we may
         // choose to make this a bit more intelligent.
         OnNonDesignPropertyChanged(e);

         // Any change reported through this method marks the report as modified, including changes
         // on items that are only being built.
         DesignReport report = GetDesignReport();
         if (report != null)
         {
            report.IsModified = true;
         }

         // let our parents sniff at what is going on
         OnChildPropertyChanged(this, e.PropertyName);
      }
      public virtual void OnNonDesignPropertyChanged(PropertyChangedEventArgs e)
      {
         if (PropertyChanged != null)
         {
            PropertyChanged(this, e);
         }
      }
      public virtual void OnNonDesignPropertyChanged(string propertyName)
      {
         // Skips building the event args when no one is listening; the overload it calls checks
         // again.
         if (PropertyChanged != null)
         {
            OnNonDesignPropertyChanged(new PropertyChangedEventArgs(propertyName));
         }
      }

      // passes the change of a child item on to the design parent
      protected virtual void OnChildPropertyChanged(ObservableItem child, string propertyName)
      {
         // The chain stops at the first item whose design parent is null.
         if (_designParent != null && child != null)
         {
            _designParent.OnChildPropertyChanged(child, propertyName);
         }
      }


      #endregion

      protected internal virtual void ResolveDesignTimeStyle ( Style style, StyleManager styleManager, bool styleForLine )
      {
         // parent is/may be a designer object
         if ( this._designParent != null )
         {
            this._designParent.ResolveDesignTimeStyle ( style, styleManager, styleForLine );
         }
      }

      #region Named properties and object hierarchical relationships.

      /// <summary>
      /// Finds an ancestor that is or inherits from the supplied type. The
      /// search starts with the current item.
      /// </summary>
      /// <typeparam name="T">The type of ancestor to find.</typeparam>
      /// <param name="ancestor">The desired ancestor or null if it cannot be found.</param>
      /// <returns>True if the requested ancestor is found otherwise false. If false is returned then <paramref name="ancestor"/> will be null.</returns>
      public bool TryFindAncestorOrCurrent<T>(out T ancestor) where T : ObservableItem
      {
         return AncestorSearch(this, out ancestor);
      }

      /// <summary>
      /// Finds an ancestor that is or inherits from the supplied type. The
      /// search starts with the parent of the current item.
      /// </summary>
      /// <typeparam name="T">The type of ancestor to find.</typeparam>
      /// <param name="ancestor">The desired ancestor or null if it cannot be found.</param>
      /// <returns>True if the requested ancestor is found otherwise false. If false is returned then <paramref name="ancestor"/> will be null.</returns>
      public bool TryFindAncestor<T>(out T ancestor) where T : ObservableItem
      {
         return AncestorSearch(this._designParent, out ancestor);
      }

      private static bool AncestorSearch <T>(ObservableItem startItem, out T ancestor) where T : ObservableItem
      {
         for (ObservableItem parentItem = startItem; 
               parentItem != null; 
               parentItem = parentItem._designParent)
         {
            // The cast also matches subclasses of T. The first match going up the tree wins.
            ancestor = parentItem as T;
            if (ancestor != null)
            {
               return true;
            }
         }
         ancestor = null;
         return false;
      }

      /// <summary>
      /// Finds the first ancestor of this instance that has the type supplied. If no such
      /// such item can be found, the method returns false. If one can be found, then it
      /// is stored in the instance supplied and the method returns true.
      /// </summary>
      /// <param name="ancestorType">The Type of the ancestor that we are trying to find.</param>
      /// <param name="ancestor">Returns the first ancestor that has the type ancestorType or <c>null</c> if such an item cannot be found.</param>
      /// <returns><c>true</c> when an ancestor is found of the required type, otherwise <c>false</c>.</returns>
      public bool TryFindAncestor(Type ancestorType, out ObservableItem ancestor)
      {
         // by default (i.e. no ancestor found, we will set the ancestor variable to null)
         ancestor = this._designParent;

         // iterate until we find an item of the type supplied - or all(?) 
         while (ancestor != null)
         {
            if (ancestorType.IsInstanceOfType(ancestor))
            {
               break;
            }

            // we don't yet have a matching ancestor
            ancestor = ancestor.DesignParent;
         }

         // return whatever we found (may be nothing)
         return ancestor != null;
      }

      /// <summary>
      /// Retrieves the property of the supplied name from this instance and attemps to cast it to the type supplied.
      /// </summary>
      /// <typeparam name="T">The type of property we wish to read.</typeparam>
      /// <param name="name">The name of the object property we wish to get.</param>
      /// <param name="propertyValue">The value of the property as the required type.</param>
      /// <returns>True if the supplied object has a property of the supplied name and type - otherwise false.</returns>
      public bool TryGetNamedProperty<T>(string name, out T propertyValue)
      {
         T result;
         object tryPropertyValue = GetNamedProperty(name);
         // A null property value fails the 'is' test, so a property that exists but holds null
         // returns false, the same as a missing property.
         if (tryPropertyValue is T)
         {
            result = (T)tryPropertyValue;
            propertyValue = result;
            return true;
         }
         propertyValue = default(T);
         return false;
      }
      /// <summary>
      /// Returns null, not an empty dictionary, when no property carries
      /// UndoRedoInvisibleAttribute; RestoreUndoRedoInvisibleProperties accepts that null.
      /// </summary>
      internal Dictionary<PropertyDescriptor, object> SaveUndoRedoInvisibleProperties()
      {
         Dictionary<PropertyDescriptor,object> values = null;

         // iterate through all properties that have an undo redo invisible attribute
         foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
         {
            UndoRedoInvisibleAttribute undoredoInvisibleAttribute;
            if (DesignPropertyHelper.TryGetAttribute(property, out undoredoInvisibleAttribute))
            {
               if (values == null)
               {
                  values = new Dictionary<PropertyDescriptor, object>();
               }
               // Keeps the current value as it stands; reference values are not copied, so
               // restoring puts back the same object.
               values.Add(property, property.GetValue(this));
            }
         }
         return values;
      }
      internal void RestoreUndoRedoInvisibleProperties(Dictionary<PropertyDescriptor,object> savedProperties)
      {
         if (savedProperties != null)
         {
            foreach (PropertyDescriptor property in savedProperties.Keys)
            {
               property.SetValue(this, savedProperties[property]);
            }
         }
      }

      // used to set undo/redo without updating the design and also to modify named properties of layout items such as the cell height.
      public virtual object GetNamedProperty(string name)
      {
         string startValue;
         int index;
         // A path element such as "Rows[2]" gives startValue "Rows" and index 2; index is negative
         // when there is no index part.
         if (DocumentPathHelper.TrySplitPathElement(name, out startValue, out index))
         {
            // get possible candidates from this item (mainly for facade properties or item layout items).
            foreach (PropertyInfo candidate in GetType().GetProperties())
            {
               // if the start name of the path element matches the property name, we have a candidate
               if (candidate.Name == startValue)
               {
                  // get the value from the property
                  object value = candidate.GetValue(this, null);

                  // if we have an index, assume we now have a collection that we can get a value from by index
                  if (index >= 0)
                  {
                     // If the property is not an IDocumentNodeCollection, the whole property value
                     // is returned even though an index was given.
                     IDocumentNodeCollection collection = value as IDocumentNodeCollection;
                     if (collection != null)
                     {
                        value = collection.GetDocumentNodeAt(index);
                     }
                  }
                  return value;
               }
               else if (candidate.PropertyType == typeof(DesignItems))
               {
                  DesignItems layoutItems = candidate.GetValue(this, null) as DesignItems;
                  if (layoutItems != null)
                  {
                     LayoutDesignItem value = layoutItems.GetByName(name) as LayoutDesignItem;
                     if (value != null)
                     {
                        return value;
                     }
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Sets the named property to the value supplied.
      /// </summary>
      /// <param name="name">The name of the property to alter.</param>
      /// <param name="value">The value to assign to the property.</param>
      public virtual void SetNamedProperty(string name, object value)
      {
         string startValue;
         int index;
         if (DocumentPathHelper.TrySplitPathElement(name, out startValue, out index))
         {
            // Throws NullReferenceException when no public property has the name startValue; there
            // is no check.
            PropertyInfo property = GetType().GetProperty(startValue);
            string stringValue = value as string;

            // a facade item, being set from a plain string
            if (stringValue != null)
            {
               if (typeof(DesignExpression).IsAssignableFrom(property.PropertyType))
               {
                  (property.GetValue(this, null) as DesignExpression).Expression = stringValue;
                  return;
               }
               else if (typeof(DesignRSize).IsAssignableFrom(property.PropertyType))
               {
                  (property.GetValue(this, null) as DesignRSize).Original = stringValue;
                  return;
               }
            }
            // With an index, a value that is not an IDocumentPathNode, or a property that is not a
            // collection, is dropped without any error.
            if (index >= 0)
            {
               if (typeof(IDocumentNodeCollection).IsAssignableFrom(property.PropertyType))
               {
                  IDocumentNodeCollection collection = property.GetValue(this, null) as IDocumentNodeCollection;
                  IDocumentPathNode setValue = value as IDocumentPathNode;
                  if (collection != null && setValue != null)
                  {
                     collection.SetDocumentNodeAt(index, setValue);
                  }
               }
            }
            else
            {
               // Any other value is set by reflection, so its type must match the property type or
               // SetValue throws ArgumentException.
               property.SetValue(this, value, null);
            }
         }
      }

      #endregion
   }
}
