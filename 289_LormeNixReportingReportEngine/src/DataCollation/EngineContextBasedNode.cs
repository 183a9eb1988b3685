using System;
using System.Xml;
using System.Collections.Generic;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataContext.Conversion;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// Base for nodes that run inside a data context. It keeps the required context type, a
    /// priority-ordered list of allowed context types, and links to the context parent and its
    /// traversal paths.
    /// </summary>
    public abstract class EngineContextBasedNode : EngineCollationFlowNode, IContextBasedNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        DataContextType _requiredContextType;
        List<DataContextType> _allowedContextTypes;

        string _requiredContextManagerTypeFullName;

        EngineContextBasedNode _contextParent;
        DataTraversalPath _pathFromParent;
        DataTraversalPath _pathFromConversion;
        #region Public properties

        /// <summary>
        /// Get/Set the context that this module should be passed through.
        /// This will be morphed into the first element in the list of target contexts at the last moment.
        /// This is historical, Module should be replaced by Job, and required context should not be part of the collation flow.
        /// </summary>
        public DataContextType RequiredContextType
        {
            get { return _requiredContextType; }
            set
            {
                // The change event is raised only when the value really changes, so setting the
                // same value again stays silent.
                if (_requiredContextType != value)
                {
                    _requiredContextType = value;
                    OnPropertyChanged("RequiredContextType");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the allowed context type in priority order.
        /// The first in the list that finds a matching context will be used.
        /// </summary>
        public List<DataContextType> AllowedContextTypes
        {
            get
            {
                // The list is created lazily, so callers always get a list and can add to it
                // directly. A node that is never read stays with a null list, which serialisation
                // and comparison treat as empty.
                if (_allowedContextTypes == null)
                {
                    _allowedContextTypes = new List<DataContextType>();
                }
                return _allowedContextTypes;
            }
            set
            {
                if (_allowedContextTypes != value)
                {
                    // This compares references, so passing the same list instance after editing it
                    // raises no change event.
                    _allowedContextTypes = value;
                    OnPropertyChanged("AllowedContextTypes");
                }
            }
        }

        public virtual string RequiredContextManagerTypeName
        {
            get { return _requiredContextManagerTypeFullName; }
            set
            { _requiredContextManagerTypeFullName = value; }
        }


        /// <summary>
        /// Gets/Sets a reference to the context parent that establishes the context flow for this module.
        /// </summary>
        public EngineContextBasedNode ContextParent
        {
            get { return _contextParent; }
            set { _contextParent = value; }
        }

        /// <summary>
        /// Gets/Sets the traversal path of the context defined by the context parent.
        /// </summary>
        public DataTraversalPath PathFromParent
        {
            get { return _pathFromParent; }
            set { _pathFromParent = value; }
        }

        /// <summary>
        /// Gets/Sets the traversal path of the context following conversion.
        /// </summary>
        public DataTraversalPath PathFromConversion
        {
            get { return _pathFromConversion; }
            set { _pathFromConversion = value; }
        }

        /// <summary>
        /// The explicit interface setter casts to EngineContextBasedNode, so assigning any other
        /// IContextBasedNode implementation throws InvalidCastException.
        /// </summary>
        IContextBasedNode<EngineCollationFlowNode, EngineNodeModifier> IContextBasedNode<EngineCollationFlowNode, EngineNodeModifier>.ContextParent
        {
            get { return _contextParent; }
            set { _contextParent = (EngineContextBasedNode)value; }
        }
        #endregion public properties

        
        #region Construction 

        protected EngineContextBasedNode()
            : this(string.Empty)
        { }

        protected EngineContextBasedNode(string name)
            : base(name)
        { }

        protected EngineContextBasedNode(XmlNode node)
            : base(node)
        { }
        #endregion Construction

        /// <summary>
        /// Moves the context type specified in the required context type attribute to the top of the allowed context types list.
        /// </summary>
        public void MakeRequiredContextTypeFirstInList()
        {
            MakeContextTypeFirstInList(_requiredContextType);
        }

        /// <summary>
        /// Moves the specified context type in the allowed context types list.
        /// </summary>
        public void MakeContextTypeFirstInList(DataContextType defaultContextType)
        {
            // None and the enum default mean there is no preference, so the list is left
            // untouched.
            if (defaultContextType == DataContextType.None || defaultContextType == default(DataContextType))
            {
                return;
            }

            if (_allowedContextTypes == null)
            {
                _allowedContextTypes = new List<DataContextType>(1);
            }

            // The type must appear exactly once and be at the front. For example, [A, B, C] with C
            // gives [C, A, B]; with a type D not in the list it gives [D, A, B, C]; with A nothing
            // changes.
            int existing = _allowedContextTypes.IndexOf(defaultContextType);
            if (existing == -1)
            {
                _allowedContextTypes.Insert(0, defaultContextType);
            }
            else if (existing != 0)
            {
                // Remove only drops the first occurrence. Any duplicates already present after
                // position 0 therefore stay in the list.
                _allowedContextTypes.Remove(defaultContextType);
                _allowedContextTypes.Insert(0, defaultContextType);
            }
        }

        /// <summary>
        /// Deep-copies the context parent chain by recursion, so every ancestor is cloned in turn.
        /// </summary>
        public virtual IContextBasedNode<EngineCollationFlowNode, EngineNodeModifier> RuntimeClone()
        {
            EngineContextBasedNode contextNode = Clone() as EngineContextBasedNode;
            if (ContextParent != null)
            {
                contextNode.ContextParent = (EngineContextBasedNode)ContextParent.RuntimeClone();
            }

            if (PathFromParent != null)
            {
                contextNode.PathFromParent = PathFromParent.Clone() as DataTraversalPath;
            }

            if (PathFromConversion != null)
            {
                contextNode.PathFromConversion = PathFromConversion.Clone() as DataTraversalPath;
            }

            return contextNode;
        }

        #region Equality overrides

        public override object Clone()
        {
            EngineContextBasedNode clone = base.Clone() as EngineContextBasedNode;
            if (_allowedContextTypes != null)
            {
                // A fresh list is made so that reordering the clone's context types cannot reorder
                // the original's.
                clone._allowedContextTypes = new List<DataContextType>(_allowedContextTypes);
            }
            return clone;
        }

        public override bool Equals(object obj)
        {
            EngineContextBasedNode node = obj as EngineContextBasedNode;
            // The context types are compared before base.Equals, which avoids the base comparison
            // when they already differ.
            return node != null && AreContextTypesEquivalent(node) && 
                base.Equals(node);
        }

        public override int GetHashCode()
        {
            // Only the required type feeds the hash. The allowed list is compared as a set in
            // Equals, so it is left out of the hash to keep equal nodes hashing equally.
            return base.GetHashCode() ^
                _requiredContextType.GetHashCode();
        }
        #endregion Equality overrides

        #region Serialisation Members

        /// <summary>
        /// Serialises the EngineContextBasedNode element to XML
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WritePopulatedStringElement(writer, "RequiredContextManager", _requiredContextManagerTypeFullName);
            XmlHelper.SerialiseCollection(writer, "AllowedContextTypes", "AllowedContextType", _allowedContextTypes);
            // The last argument is passed as the value to omit, so a required type equal to Error
            // is not written out.
            XmlHelper.Serialise(writer, "RequiredContextType", _requiredContextType, DataContextType.Error);
        }

        /// <summary>
        /// Reads/parses an EngineContextBasedNode element from XML
        /// </summary>
        /// <param name="node"></param>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "RequiredContextType":
                    {
                        XmlHelper.Deserialise(node, "RequiredContextType", Enum.TryParse<DataContextType>, ref _requiredContextType);
                    }
                    break;

                case "AllowedContextTypes":
                    {
                        // The AllowedContextTypes getter is used so the list is created before the
                        // parsed items are added to it.
                        XmlHelper.DeserialiseCollection(node, "AllowedContextTypes", AllowedContextTypes, "AllowedContextType", Enum.TryParse<DataContextType>);                        
                    }
                    break;

                case "RequiredContextManager":
                    {
                        XmlHelper.Deserialise(node, "RequiredContextManager", ref _requiredContextManagerTypeFullName);
                    }
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool ProducesSameOutput(EngineCollationFlowNode node)
        {
            EngineContextBasedNode contextNode = node as EngineContextBasedNode;
            return contextNode != null && AreContextTypesEquivalent(contextNode) && base.ProducesSameOutput(node);
        }

        bool AreContextTypesEquivalent(EngineContextBasedNode rhs)
        {
            if (_requiredContextType != rhs._requiredContextType)
            {
                return false;
            }

            // A null list and an empty list count as equal.
            int count = _allowedContextTypes == null ? 0 : _allowedContextTypes.Count;
            int rhsCount = rhs._allowedContextTypes == null ? 0 : rhs._allowedContextTypes.Count;
            if (count != rhsCount)
            {
                return false;
            }

            if (count > 0)
            {
                // Order is ignored, so [A, B] matches [B, A]. Because only membership is checked,
                // [A, A] also matches [A, B] when the counts agree.
                foreach(DataContextType type in rhs._allowedContextTypes)
                {
                    if (!_allowedContextTypes.Contains(type))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion Serialisation Members
    }
}
