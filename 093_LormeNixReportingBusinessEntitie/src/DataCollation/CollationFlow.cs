/*
 * Holds a collation flow as a single root node plus a default-flow flag, and converts it to and
 * from XML. The XML constructor scans the element's children for the flag and a RootNode
 * container. It builds candidate roots with CollationFlowNode.Deserialise and keeps the first one,
 * and ToXml writes the same shape back. Equality depends on the flag: when both flows are default
 * flows, only the roots' direct children are compared by content; otherwise the flag and full root
 * equality must both match. Only DefaultFlow raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
  [Serializable]
  [SuppressMessage("Microsoft.Performance", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "IDisposables are disposed from inside collection classes.")]
  public class CollationFlow : ICloneable, INotifyPropertyChanged
  {
    #region Constants

    /// <summary>
    /// These element names are shared by ToXml and the XML constructor, so renaming one stops
    /// existing XML from being read back.
    /// </summary>
    private const string _rootElementName = "CollationFlow";
    private const string _rootNodeElementName = "RootNode";
    private const string _defaultFlowElementName = "DefaultFlow";
    private CollationFlowNode _rootNode;
    private bool _defaultFlow = false;
    #endregion

    #region Properties

    public CollationFlowNode Root
    {
      get
      {
        return _rootNode;
      }
      set
      {
        // Unlike DefaultFlow, replacing the root raises no PropertyChanged notification.
        if (_rootNode != value)
        {
          _rootNode = value;
        }
      }
    }

    public bool DefaultFlow
    {
      get
      {
        return _defaultFlow;
      }
      set
      {
        if (_defaultFlow != value)
        {
          _defaultFlow = value;
          // The element-name constant is used as the property name here; it matches because both
          // are "DefaultFlow".
          OnPropertyChanged(_defaultFlowElementName);
        }
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// A new flow starts with an empty SequencedNode, so Clone and ProducesSameOutput, which
    /// dereference the root, work on it.
    /// </summary>
    public CollationFlow()
    {
      _rootNode = new SequencedNode();
    }

    /// <summary>
    /// This constructor does not chain to the parameterless one, so the root stays null unless a
    /// RootNode element yields at least one recognised node. Elements with other names are ignored.
    /// </summary>
    public CollationFlow(XmlNode node)
    {
      // A list is used because a RootNode element may hold several nodes, and every RootNode
      // element appends to it; for example, two recognised children build two nodes, but only the
      // first becomes the root.
      List<CollationFlowNode> rootNodes = new List<CollationFlowNode>(1);

      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          switch (childNode.Name)
          {
            case _defaultFlowElementName:
              XmlHelper.Deserialise<bool>(childNode, _defaultFlowElementName, bool.TryParse, ref _defaultFlow);
              break;
            case _rootNodeElementName:
              DeserialiseRootNodes(childNode, rootNodes);
              break;
            default:
              break;
          }
        }
      }

      if (rootNodes.Count > 0)
      {
        _rootNode = rootNodes[0];
      }
    }

    public override bool Equals(object obj)
    {
      CollationFlow rhs = obj as CollationFlow;
      if (rhs == null)
      {
        return false;
      }

      // For two default flows, a null root on either side is equal only if both are null;
      // otherwise only the roots' children are compared.
      if (_defaultFlow && rhs._defaultFlow)
      {
        if (_rootNode == null || rhs._rootNode == null)
        {
          return _rootNode == rhs._rootNode;
        }

        return CompareDefaultFlows(rhs._rootNode);
      }

      return (_defaultFlow == rhs._defaultFlow) && Object.Equals(_rootNode, rhs._rootNode);
    }

    public override int GetHashCode()
    {
      int hash = _defaultFlow.GetHashCode();
      if (_rootNode != null)
      {
        hash ^= _rootNode.GetHashCode();
      }

      return hash;
    }

    public object Clone()
    {
      // The root is cloned rather than shared, so editing the copy leaves this flow alone; this
      // throws if the root is null. Event subscribers are not carried over.
      CollationFlow flow = new CollationFlow() { _rootNode = _rootNode.Clone() as CollationFlowNode, _defaultFlow = _defaultFlow };
      return flow;
    }

    /// <summary>
    /// Subscribers are excluded from serialisation, so a deserialised flow starts with none.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    #region XML Methods

    public string ToXml()
    {
      StringBuilder xml = new StringBuilder();
      // The writer must be disposed, which flushes it, before the StringBuilder is read; that is
      // why ToString comes after the using block.
      using (XmlWriter writer = XmlWriter.Create(xml))
      {
        writer.WriteStartElement(_rootElementName);
        XmlHelper.Serialise<bool>(writer, _defaultFlowElementName, _defaultFlow, false);

        // A null root writes no RootNode element, and the XML constructor then leaves the root
        // null again.
        if (_rootNode != null)
        {
          writer.WriteStartElement(_rootNodeElementName);
          _rootNode.ToXml(writer);
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }

      return xml.ToString();
    }

    public bool ProducesSameOutput(CollationFlow collationFlow)
    {
      // This needs a non-null root here and a non-null argument, and the whole comparison is
      // delegated to the root nodes.
      return _rootNode.ProducesSameOutput(collationFlow.Root);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Compares children by position, so order matters; the roots themselves are not compared. For
    /// example, roots with children [A, B] and [A', B'] match when A and A', and B and B', share
    /// names, image ids and counts, even if their ids differ.
    /// </summary>
    private bool CompareDefaultFlows(CollationFlowNode rootNodeRhs)
    {
      int childCount = _rootNode.Children.Count;
      if (childCount != rootNodeRhs.Children.Count)
      {
        return false;
      }

      for (int index = 0; index < childCount; index++)
      {
        if (!_rootNode.Children[index].CompareContentForDefaultFlow(rootNodeRhs.Children[index]))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Non-element nodes are skipped, and elements whose names Deserialise does not recognise come
    /// back as null and are dropped.
    /// </summary>
    private void DeserialiseRootNodes(XmlNode node, List<CollationFlowNode> rootNodes)
    {
      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          CollationFlowNode flowNode = CollationFlowNode.Deserialise(childNode);
          if (flowNode != null)
          {
            rootNodes.Add(flowNode);
          }
        }
      }
    }

    #endregion
  }
}
