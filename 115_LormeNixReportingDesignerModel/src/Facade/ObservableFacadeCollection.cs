using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// Provides a generic implementation for observable collections composed of design items.
   /// </summary>
   /// <typeparam name="TDesignItem">The type of the design item.</typeparam>
   /// <typeparam name="TRdlItem">The type of the RDL item.</typeparam>
   public abstract class ObservableFacadeCollection<TDesignItem, TRdlItem> : ObservableCollection<TDesignItem>, IDocumentNodeCollection, IDocumentMemento
      where TDesignItem : BaseDesignItem
      where TRdlItem : ReportLink
   {
      #region Private Fields
      /// <summary>
      /// Set while the constructor wraps items that are already in the RDL list. Syncing then would
      /// insert each one again into the list being enumerated.
      /// </summary>
      private bool _isInitialising;

      private string _collectionName;
      private string _emptyMessage;
      private string _oneMessage;
      private string _populatedMessage;

      private BaseDesignItem _designParent;
      /// <summary>
      /// This is the RDL parent's own list instance. Every change to this collection is mirrored
      /// into it, so both stay index-aligned.
      /// </summary>
      private List<TRdlItem> _rdlItems;
      #endregion

      #region Protected Internal Methods
      /// <summary>
      /// Creates the item.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlItem">The RDL item.</param>
      /// <returns>
      /// The design item.
      /// </returns>
      protected internal abstract TDesignItem CreateItem(BaseDesignItem parent, TRdlItem rdlItem);
      #endregion

      #region Public Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="ObservableFacadeCollection&lt;TDesignItem, TRdlItem&gt;"/> class.
      /// </summary>
      /// <param name="collectionName">The name of the collection.</param>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlItems">The RDL items.</param>
      public ObservableFacadeCollection(string collectionName, BaseDesignItem parent, List<TRdlItem> rdlItems)
      {
         _isInitialising = true;
         _collectionName = collectionName;
         _designParent = parent;
         _rdlItems = rdlItems;

         // Create and add TDesignItem instances to this collection based on the contents of the supplied RDL item list.
         foreach (TRdlItem rdlItem in _rdlItems)
         {
            this.Add(CreateItem(_designParent, rdlItem));
         }
         _isInitialising = false;
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// Gets a value indicating whether this instance is empty.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
      /// </value>
      public bool IsEmpty
      {
         get
         {
            return Count == 0;
         }
      }
      #endregion

      #region IDocumentNodeCollection Members
      /// <summary>
      /// Gets the design parent.
      /// </summary>
      /// <value>The design parent.</value>
      public BaseDesignItem DesignParent
      {
         get
         {
            return _designParent;
         }
      }

      /// <summary>
      /// Gets the document parent.
      /// </summary>
      /// <value>The document parent.</value>
      public IDocumentPathNode DocumentParent
      {
         get
         {
            return _designParent;
         }
      }
      #endregion

      #region Internal Properties
      /// <summary>
      /// Gets a value indicating whether this instance contains at least one populated design item.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is populated; otherwise, <c>false</c>.
      /// </value>
      internal bool IsPopulated
      {
         get
         {
            // True if any item is populated. An empty collection is never populated.
            foreach (TDesignItem item in this)
            {
               if (item.IsPopulated)
                  return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Gets the collection element.
      /// </summary>
      /// <value>The collection element.</value>
      protected internal string CollectionElement
      {
         get
         {
            return _collectionName;
         }
      }
      #endregion

      #region IDocumentNodeCollection Members
      /// <summary>
      /// Gets the node count.
      /// </summary>
      /// <value>The node count.</value>
      /// <remarks>
      /// IDocumentNodeCollection item.
      /// </remarks>
      public int NodeCount
      {
         get
         {
            return Count;
         }
      }
      #endregion

      #region Protected Internal Methods
      /// <summary>
      /// Initialises the summary message.
      /// </summary>
      /// <param name="emptyMessage">The empty message.</param>
      /// <param name="oneMessage">The one message.</param>
      /// <param name="populatedMessage">The populated message.</param>
      protected internal void InitialiseSummaryMessage(string emptyMessage, string oneMessage, string populatedMessage)
      {
         // A null message makes ToString fall back to the resource default for that case.
         _emptyMessage = emptyMessage;
         _populatedMessage = populatedMessage;
         _oneMessage = oneMessage;
      }
      #endregion

      #region Internal Methods
      /// <summary>
      /// Writes out an RDL representation of this element.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      internal void ToXml(XmlWriter writer)
      {
         ToXml(writer, false);
      }

      /// <summary>
      /// Writes out an RDL representation of this element.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      /// <param name="forceOutput">if set to <c>true</c> output the content of this collection, regardless of content.</param>
      /// <remarks>
      /// Most collections will only serialise its contents if an item is IsPopulated; some always serialise their
      /// contents regardless.
      /// </remarks>
      internal void ToXml(XmlWriter writer, bool forceOutput)
      {
         // An empty collection name writes the items without a wrapping element.
         bool isWrapped = !string.IsNullOrEmpty(_collectionName);
         if (forceOutput)
         {
            if (isWrapped)
               writer.WriteStartElement(_collectionName);

            foreach (TDesignItem item in this)
            {
               // When forced, every item is written, including unpopulated ones, and even an empty
               // collection writes its wrapper.
               item.ToXml(writer, true);
            }

            if (isWrapped)
               writer.WriteEndElement();
         }
         else
         {
            // Not forced, only output if there is some content to serialise (such as populating non-client side
            // objects, applying non-default visual styles, etc.
            bool hasStarted = false;

            // The wrapper is opened only at the first populated item, so a collection with none
            // writes nothing, not even an empty element.
            foreach (TDesignItem item in this)
            {
               if (item.IsPopulated)
               {
                  if (!hasStarted & isWrapped)
                  {
                     writer.WriteStartElement(_collectionName);
                     hasStarted = true;
                  }
                  RdlPersistenceHelper.Serialize(writer, item);
               }
            }

            if (hasStarted & isWrapped)
               writer.WriteEndElement();
         }
      }

      /// <summary>
      /// Creates and inserts new (named) items from the specified set of RDL items.
      /// </summary>
      /// <param name="rdlItems">The RDL items.</param>
      internal void AddRange(IEnumerable<TRdlItem> rdlItems)
      {
         // Iterate the supplied RDL items, create a corresponding "memento" version of each one and insert them into 
         // our collection representation.
         foreach (TRdlItem rdlItem in rdlItems)
         {
            // Each Add goes through OnCollectionChanged, so the item's link is also appended to
            // the RDL list.
            TDesignItem addedItem = CreateItem(_designParent, rdlItem);
            Add(addedItem);
         }
      }
      #endregion

      #region ObservableCollection<TDesignItem> Overrides
      /// <summary>
      /// Raises the <see cref="E:System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged"></see> event with the provided arguments.
      /// </summary>
      /// <param name="e">Arguments of the event being raised.</param>
      protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
      {
         // During construction the RDL list already holds these items, so only the base event is
         // raised.
         if (!_isInitialising)
         {
            // Keep the RDL collection synched with our representation.
            List<TRdlItem> rdlList = new List<TRdlItem>();
            int countBefore = _rdlItems.Count;
            switch (e.Action)
            {
               case NotifyCollectionChangedAction.Add:
                  foreach (object newItem in e.NewItems)
                  {
                     TDesignItem designItem = newItem as TDesignItem;
                     // Items without a link are not added to the RDL list.
                     if (designItem != null && designItem.Link != null)
                        rdlList.Add(designItem.Link as TRdlItem);
                  }

                  if (rdlList.Count > 0)
                     _rdlItems.InsertRange(e.NewStartingIndex, rdlList);
                  break;
               case NotifyCollectionChangedAction.Move:
                  // The moved RDL items are copied before removal and reinserted at the new index.
                  // For example, moving index 1 to 3 in A,B,C,D gives A,C,D,B in both lists.
                  int itemCount = e.OldItems.Count;
                  for (int tItem = 0; tItem < itemCount; ++tItem)
                  {
                     rdlList.Add(_rdlItems[tItem + e.OldStartingIndex]);
                  }
                  _rdlItems.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                  _rdlItems.InsertRange(e.NewStartingIndex, rdlList);
                  break;
               case NotifyCollectionChangedAction.Remove:
                  _rdlItems.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                  break;
               case NotifyCollectionChangedAction.Replace:
                  // ObservableCollection raises Replace with the same old and new index, so the
                  // RDL slots are overwritten in place.
                  itemCount = e.NewItems.Count;
                  for (int tItem = 0; tItem < itemCount; ++tItem)
                  {
                     TDesignItem designItem = e.NewItems[tItem] as TDesignItem;
                     if (designItem != null)
                        _rdlItems[tItem + e.OldStartingIndex] = designItem.Link as TRdlItem;
                  }
                  break;
               case NotifyCollectionChangedAction.Reset:
                  // Clear raises Reset, so the RDL list is rebuilt wholesale from whatever design
                  // items remain.
                  _rdlItems.Clear();
                  foreach (TDesignItem desItem in this)
                  {
                     _rdlItems.Add(desItem.Link as TRdlItem);
                  }
                  break;
            }

            int countAfter = _rdlItems.Count;
            // IsEmpty changes only when the count moves to or from zero. Going from 2 items to 3
            // raises nothing.
            if (countBefore != countAfter)
            {
               if (countBefore == 0 || countAfter == 0)
               {
                  OnPropertyChanged(new PropertyChangedEventArgs("IsEmpty"));
               }
            }
         }
         // The base event is always raised, including during construction.
         base.OnCollectionChanged(e);
      }
      #endregion

      #region Object Overrides
      /// <summary>
      /// Returns a string that represents the current object.
      /// </summary>
      /// <returns>
      /// A string that represents the current object.
      /// </returns>
      /// <remarks>
      /// This is used for the default display of an element in the InfoPanel.
      /// </remarks>
      public override string ToString()
      {
         string summaryString = string.Empty;
         // The populated message is a format string given the count, so "{0} items" with 3 entries
         // reads "3 items".
         if (Count < 1)
            summaryString = _emptyMessage == null ? ReportingResourceHelper.GetResourceString("DesignerModel_Collection_DefaultEmpty") : _emptyMessage;
         else if (Count == 1)
            summaryString = _oneMessage == null ? ReportingResourceHelper.GetResourceString("DesignerModel_Collection_DefaultSingleItem") : _oneMessage;
         else
            summaryString = string.Format(_populatedMessage == null ? ReportingResourceHelper.GetResourceString("DesignerModel_Collection_DefaultNonEmpty") : _populatedMessage, Count);

         return summaryString;
      } 
      #endregion

      #region IDocumentMemento Members
      /// <summary>
      /// Gets the document node at the specified index.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <returns>The document node.</returns>
      public IDocumentPathNode GetDocumentNodeAt(int index)
      {
         // An out-of-range index returns null instead of throwing.
         if (index < 0 || index >= Count)
            return null;
         return this[index] as IDocumentPathNode;
      }

      /// <summary>
      /// Sets the document node at the specified index.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <param name="node">The node.</param>
      public void SetDocumentNodeAt(int index, IDocumentPathNode node)
      {
         TDesignItem designItem = node as TDesignItem;
         if (designItem != null)
         {
            // An index outside the collection, or a node of the wrong type, is ignored.
            if (index >= 0 && index < Count)
            {
               this[index] = designItem;
            }
         }
      }

      /// <summary>
      /// Gets the index of the node.
      /// </summary>
      /// <param name="node">The node.</param>
      /// <returns>The node index.</returns>
      public int GetNodeIndex(IDocumentPathNode node)
      {
         TDesignItem designItem = node as TDesignItem;
         if (designItem == null)
            return -1;
         return IndexOf(designItem);
      }

      /// <summary>
      /// Inserts a node at the specified index.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <param name="node">The node.</param>
      public void InsertNodeAt(int index, IDocumentPathNode node)
      {
         TDesignItem designItem = node as TDesignItem;
         if (designItem != null)
         {
            // An index at or past the end appends. A node of the wrong type is ignored.
            if (index >= Count)
               Add(designItem);
            else
               Insert(index, designItem);
         }
      }

      /// <summary>
      /// Removes the node at the specified index.
      /// </summary>
      /// <param name="index">The index.</param>
      public void RemoveNodeAt(int index)
      {
         // An index past the end is ignored.
         if (index < Count)
            RemoveAt(index);
      }

      /// <summary>
      /// Builds a memento describing the current version of this element.
      /// </summary>
      /// <param name="context">
      /// An object that may influence the generation of the memento;
      /// for example, this might be a <see cref="LayoutOptions"/>
      /// instance.
      /// </param>
      /// <returns>A memento describing this element.</returns>
      /// <remarks>
      /// The RDL representation of this item and its content is used as the memento.
      /// </remarks>
      public virtual string BuildMemento(object context)
      {
         // Forced output writes the wrapping element even when the collection is empty, which
         // RestoreFromMemento checks against the collection name.
         StringBuilder resultBuilder = new StringBuilder();

         using (XmlWriter writer = XmlWriter.Create(resultBuilder))
         {
            // Dump all the items - even if we aren't an empty collection.
            ToXml(writer, true);
         }

         return resultBuilder.ToString();
      }

      /// <summary>
      /// Restores the design item from the specified memento.
      /// </summary>
      /// <param name="memento">The memento.</param>
      /// <param name="result">The result.</param>
      public virtual void RestoreFromMemento(string memento, DocumentUpdateResult result)
      {
         // Remove all our contents - the memento will restore them.
         for (int index = Count - 1; index >= 0; --index)
         {
            // Ensure we delete corresponding items in the design view so that the layout box is removed
            VisualDesignItem designItem = this[index] as VisualDesignItem;
            // Removing from the end keeps the remaining indexes valid. Each removal also removes
            // the RDL item from the mirrored list.
            RemoveAt(index);
            if (designItem != null)
               designItem.Delete();
         }

         // An empty or whitespace memento leaves the collection empty.
         if (!string.IsNullOrWhiteSpace(memento))
         {
            // Ensure that we're being restored from the correct container element
            XmlNode rdlNode = ObservableItem.CreateRDLFragment(memento);
            // A root element with a different name restores nothing, and the collection stays
            // empty.
            if (rdlNode.LocalName == _collectionName)
            {
               // Note that this 'rehydrates' all items so that the next ToXml renders valid RDL (for example, StateCollection
               // elements are serialised as text without these.
               List<TRdlItem> rdlItems = RdlPersistenceHelper.DeserializeCollection<TRdlItem>(_designParent, rdlNode);
               AddRange(rdlItems);
            }
         }
      }
      #endregion
   }
}
