/*
 * Describes one node of a collation tree: its Guid identity, parent, child and next-sibling links,
 * its modifiers, naming and description, and XML output. Modifiers are exposed read-only, while
 * GetEditableChildren and GetEditableModifiers return lists that can be changed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface ICollationFlowNode<TNode, TModifier>
    where TNode : class, ICollationFlowNode<TNode, TModifier>
    where TModifier : class, INodeModifier
  {
    Guid Id { get; }
    TNode Parent { get; set; }
    IList<TNode> Children { get; }
    int ChildCount { get; }
    IReadOnlyList<TModifier> Modifiers { get; }
    string Name { get; set; }
    TNode NextSibling { get; set; }
    bool CanHaveChildren { get; }
    string RootElementName { get; }
    string Description { get; }

    void ToXml(XmlWriter writer);
    IList<TNode> GetEditableChildren();
    IList<TModifier> GetEditableModifiers();
  }
}
