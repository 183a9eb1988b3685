using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	/// <summary>
	/// Holds one root node; the DefaultFlow flag changes how two flows compare for equality.
	/// </summary>
	public class EngineCollationFlow : BaseObservable, ICollationFlow<EngineCollationFlowNode, EngineNodeModifier>, ICloneable
	{
		#region Private Members

		private const string _rootElementName = "CollationFlow";
		private const string _rootNodeElementName = "RootNode";
		private const string _defaultFlowElementName = "DefaultFlow";

		private EngineCollationFlowNode _rootNode;
		private Boolean _defaultFlow;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the root node.
		/// </summary>
		/// <value>The root node.</value>
		public EngineCollationFlowNode Root
		{
			get { return _rootNode;}
			// No change notification is raised for the root, unlike DefaultFlow.
			set
			{
				if (! Object.ReferenceEquals(_rootNode, value))
				{
					_rootNode = value;
				}
			}
		}

		public Boolean DefaultFlow
		{
			get { return _defaultFlow; }
			set
			{
				if (_defaultFlow != value)
				{
					_defaultFlow = value;
					// The property-changed notification uses the XML element name, which matches
					// the property name.
					OnPropertyChanged(_defaultFlowElementName);
				}
			}
		}

		#endregion

		#region Constructors

		public EngineCollationFlow()
		{
			// A new flow always starts with an empty sequenced node as its root.
			_rootNode = new EngineSequencedNode();
		}

		/// <summary>
		/// If no RootNode element parses into a known node type, the root stays null. Later calls
		/// to ProducesSameOutput dereference it directly.
		/// </summary>
		public EngineCollationFlow(XmlNode node)
		{
			List<EngineCollationFlowNode> rootNodes = new List<EngineCollationFlowNode>(1);

			foreach (XmlNode collationFlowNode in node.ChildNodes)
			{
				if (collationFlowNode.NodeType == XmlNodeType.Element)
				{
					switch (collationFlowNode.Name)
					{
						case _defaultFlowElementName:
							XmlHelper.Deserialise<Boolean>(collationFlowNode, _defaultFlowElementName, Boolean.TryParse, ref _defaultFlow);
							break;
						case _rootNodeElementName:
							DeserialiseRootNodes(collationFlowNode, rootNodes);
							break;
					}
				}
			}

			// Only the first parsed root is kept; any other root elements are ignored.
			if (rootNodes.Count > 0)
			{
				_rootNode = rootNodes[0];
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			EngineCollationFlow rhs = obj as EngineCollationFlow;
			if (rhs == null)
			{
				return false;
			}

			//	For the default flow comparison, we ignore the _defaultFlow field as this flow may now be subject
			//	to modification by the user.
			if (_defaultFlow &&
				rhs._defaultFlow)
			{
				if (_rootNode == null || rhs._rootNode == null)
				{
					return _rootNode == rhs._rootNode;
				}

				return CompareDefaultFlows(rhs._rootNode);
			}
			else
			{
				return (_defaultFlow == rhs._defaultFlow) && Object.Equals(_rootNode, rhs._rootNode);
			}
		}

		public override int GetHashCode()
		{
			// Mixes in the root's hash only when a root exists and this is not a default flow, so
			// any other flow hashes on its flag alone.
			int hashCode = _defaultFlow.GetHashCode();

			if (_rootNode != null && !_defaultFlow)
			{
				hashCode = hashCode ^ _rootNode.GetHashCode();
			}

			return hashCode;
		}

		public object Clone()
		{
			return new EngineCollationFlow
			{
				_rootNode = (_rootNode == null) ? null : _rootNode.Clone() as EngineCollationFlowNode,
				_defaultFlow = _defaultFlow
			};
		}

		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb))
			{
				writer.WriteStartElement(_rootElementName);

				// The last argument is the default value, so false is written the same way as any
				// other value, whatever Serialise does with defaults.
				XmlHelper.Serialise<Boolean>(writer, _defaultFlowElementName, _defaultFlow, false);

				if (_rootNode != null)
				{
					writer.WriteStartElement(_rootNodeElementName);
					_rootNode.ToXml(writer);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}

			return sb.ToString();
		}

		public bool ProducesSameOutput(EngineCollationFlow collationFlow)
		{
			// The result comes from the root nodes alone, so the DefaultFlow flags of the two
			// flows have no effect on it.
			return _rootNode.ProducesSameOutput(collationFlow.Root);
		}

		/// <summary>
		/// The type argument must be one of the interface types matched below. Passing a concrete
		/// class returns false with a null node.
		/// </summary>
		public Boolean TryCreateNode<TNewNode>(String name, out TNewNode node)
			where TNewNode : class, ICollationFlowNode<EngineCollationFlowNode, EngineNodeModifier>
		{
			node = default(TNewNode);
			Type nodeType = typeof (TNewNode);
			
			if (nodeType == typeof (IAnyAllowedLoopNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineAnyAllowedLoopNode(name) as TNewNode;
			}
			else if (nodeType == typeof (ICollationGroupNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineCollationGroupNode(name) as TNewNode;
			}
			else if (nodeType == typeof (IContextLoopNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineContextLoopNode(name) as TNewNode;
			}
			else if (nodeType == typeof (IFallThroughNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineFallThroughNode(name) as TNewNode;
			}
			else if (nodeType == typeof (IIncludeFileNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineIncludeFileNode(name) as TNewNode;
			}
			else if (nodeType == typeof (IProcessingCommandNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineProcessingCommandNode(name) as TNewNode;
			}
			else if (nodeType == typeof (IRunReportNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				// Run-report and sequenced nodes are created without a name, so the name argument
				// is ignored for them.
				node = new EngineRunReportNode() as TNewNode;
			}
			else if (nodeType == typeof (ISequencedNode<EngineCollationFlowNode, EngineNodeModifier>))
			{
				node = new EngineSequencedNode() as TNewNode;
			}

			return (node == null) ? false : true;
		}

		#endregion

		#region Private Methods

		private Boolean CompareDefaultFlows(EngineCollationFlowNode rootNodeRhs)
		{
			//	We expect two trees - one that was loaded from disk and remains unchanged by the user
			//	and one that was loaded from disk and changes depending on the application data.
			//	Some property values will be different.  We only care that the node name, image, modifiers and children are
			//	consistent.

			if (_rootNode.Children.Count != rootNodeRhs.Children.Count)
			{
				return false;
			}
			
			int childCount = _rootNode.Children.Count;
			for (int i = 0; i < childCount; i++)
			{
				if (! _rootNode.Children[i].CompareContentForDefaultFlow(rootNodeRhs.Children[i]))
				{
					return false;
				}
			}

			return true;
		}

		private void DeserialiseRootNodes(XmlNode node, List<EngineCollationFlowNode> rootNodes)
		{
			foreach (XmlNode rootNode in node.ChildNodes)
			{
				if (rootNode.NodeType == XmlNodeType.Element)
				{
					// Elements with names Deserialise does not recognise come back null and are
					// skipped.
					var collationFlowNode = EngineCollationFlowNode.Deserialise(rootNode);
					if (collationFlowNode != null)
					{
						rootNodes.Add(collationFlowNode);
					}
				}
			}
		}

		#endregion
	}
}
