/*
 * Maintains a tree of collation flow nodes and the modifiers attached to each node. Each parent
 * keeps an ordered child list, and each child also holds a NextSibling link that the add, insert
 * and remove methods keep in step with that list. Before a child is attached, CheckAddRules
 * rejects nested context loops of the same context type and any-allowed loops below the top level.
 * The child's required context is then taken from the nearest ancestor that has one, and each
 * change ends with OnFlowChanged on the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.DataCollation
{
	public class CollationFlowNodeBC : RootEntityBC<CollationFlowNode>
	{
		public static void AddChild( CollationFlowNode parentNode, CollationFlowNode childNode )
		{
			CheckAddRules( parentNode, childNode, true );
			// The appended child becomes the last sibling, so any stale link it carries must be
			// cleared.
			childNode.NextSibling = null;

			// The previous last child, if there is one, must now point at the new child to keep
			// the sibling chain matching the list order.
			if( parentNode.ChildCount > 0 )
				parentNode.Children[ parentNode.ChildCount - 1 ].NextSibling = childNode;

			childNode.Parent = parentNode;
			// The context is resolved after Parent is set and before the list is changed, so an
			// ancestor search could also start from childNode.Parent.
			UpdateChildNodeRequiredContext( childNode, parentNode );
			parentNode.GetEditableChildren().Add( childNode );

			parentNode.OnFlowChanged();
		}

		public static void InsertChildAbove( CollationFlowNode parentNode, CollationFlowNode targetNode, CollationFlowNode childNode )
		{
			CheckAddRules( parentNode, childNode, true );

			// Unlike AddChild, this rejects a node that still has a parent or sibling link, so a
			// node cannot sit in two places in the flow.
			if( childNode.Parent != null || childNode.NextSibling != null )
				throw new ArgumentException( ReportingResourceHelper.GetResourceString( "CollationFlowNode_NodeAttachedToFlow" ) );

			int index = parentNode.Children.IndexOf( targetNode );
			if( index == -1 )
				throw new ArgumentException( ReportingResourceHelper.GetResourceString( "CollationFlowNode_TargetNodeNotExisted" ) );

			childNode.Parent = parentNode;
			childNode.NextSibling = targetNode;
			UpdateChildNodeRequiredContext( childNode, parentNode );

			// At index 0 there is no previous sibling to relink. Otherwise, inserting at index 2
			// makes Children[1] point at the new node, which in turn points at targetNode.
			if( index > 0 )
				parentNode.Children[ index - 1 ].NextSibling = childNode;

			parentNode.GetEditableChildren().Insert( index, childNode );
			parentNode.OnFlowChanged();
		}

		public static void RemoveChild( CollationFlowNode parentNode, CollationFlowNode childNode )
		{
			// Removing a node that is not a child of this parent does nothing and raises no
			// flow-changed notification.
			int index = parentNode.Children.IndexOf( childNode );
			if( index == -1 )
				return;

			// The next sibling is saved before the links are cleared, because the previous sibling
			// must be joined to it afterwards.
			CollationFlowNode childNextSibling = childNode.NextSibling;

			childNode.Parent = null;
			childNode.NextSibling = null;

			if( index == 0 )
				parentNode.GetEditableChildren().RemoveAt( 0 );
			else
			{
				// The previous sibling is read before RemoveAt shifts the list.
				CollationFlowNode childPreviousSibling = parentNode.Children[ index - 1 ];
				parentNode.GetEditableChildren().RemoveAt( index );
				childPreviousSibling.NextSibling = childNextSibling;
			}

			parentNode.OnFlowChanged();
		}

		/// <summary>
		/// Matching is by exact runtime type, so a subclass of the requested type does not match,
		/// and only the first match is returned.
		/// </summary>
		public static bool TryGetModifier( CollationFlowNode node, Type type, out NodeModifier foundModifier )
		{
			foundModifier = null;

			foreach( NodeModifier modifier in node.Modifiers )
			{
				if( modifier.GetType() == type )
				{
					foundModifier = modifier;
					break;
				}
			}

			return foundModifier != null;
		}

		public static bool TryGetModifier<T>( CollationFlowNode node, out T foundModifier ) where T : NodeModifier
		{
			foundModifier = null;

			foreach( NodeModifier modifier in node.Modifiers )
			{
				if( modifier.GetType() == typeof( T ) )
				{
					foundModifier = (T)modifier;
					break;
				}
			}

			return foundModifier != null;
		}

		public static bool CheckForModifier( CollationFlowNode node, Type type )
		{
			return CheckForModifier( node.Modifiers, type );
		}

		public static bool CheckForModifier( IEnumerable<NodeModifier> modifiers, Type modifierType )
		{
			foreach( NodeModifier modifier in modifiers )
			{
				if( modifier.GetType().Equals( modifierType ) )
					return true;
			}

			return false;
		}

		/// <summary>
		/// A node holds at most one modifier of each exact type added this way, and a second
		/// modifier of the same type is silently ignored.
		/// </summary>
		public static void AddModifier( CollationFlowNode node, NodeModifier modifier )
		{
			if( !CheckForModifier( node, modifier.GetType() ) )
				node.GetEditableModifiers().Add( modifier );
		}

		/// <summary>
		/// Only the first modifier of exactly this type is removed.
		/// </summary>
		public static void RemoveModifier( CollationFlowNode node, Type type )
		{
			NodeModifier theModifier = null;

			foreach( NodeModifier foundModifier in node.Modifiers )
			{
				if( foundModifier.GetType().Equals( type ) )
				{
					theModifier = foundModifier;
					break;
				}
			}

			if( theModifier != null )
				node.GetEditableModifiers().Remove( theModifier );
		}

		public static void RemoveAllModifiers( CollationFlowNode node )
		{
			node.GetEditableModifiers().Clear();
		}

		/// <summary>
		/// With throwEx set to false, this works as a query that returns false where it would
		/// otherwise throw.
		/// </summary>
		public static bool CheckAddRules( CollationFlowNode parentNode, CollationFlowNode childNode, bool throwEx )
		{
			// If the parent and child are both ContextLoops with the same context type don't add the node
			var contextParent = parentNode as ContextLoopNode;
			var contextChild = childNode as ContextLoopNode;

			if( contextParent != null && contextChild != null )
			{
				if( contextChild.RequiredContextType == contextParent.RequiredContextType )
				{
					if( throwEx )
						throw new ArgumentException( ReportingResourceHelper.GetResourceString( "CollationFlowNode_DuplicatedContextLoop" ) );
					return false;
				}
			}

			// If the child is an AnyAllowed ContextLoop and the parent is not the root don't add the node
			if( childNode is AnyAllowedLoopNode && parentNode != null && parentNode.Parent != null )
			{
				if( throwEx )
					throw new ArgumentException( ReportingResourceHelper.GetResourceString( "CollationFlowNode_AnyAllowedNodeOnlyAtRoot" ) );
				return false;
			}

			return true;
		}

		public static void UpdateChildNodeRequiredContext( CollationFlowNode childNode, CollationFlowNode parentNode )
		{
			var contextSensitiveNode = childNode as ContextBasedNode;

			if( contextSensitiveNode != null )
			{
				DataContextType foundContextType = FindBestChildNodeRequiredContext( contextSensitiveNode, parentNode );

				// Error means that no better context was found, so the node keeps its current
				// required context.
				if( foundContextType != DataContextType.Error )
					contextSensitiveNode.RequiredContextType = foundContextType;
			}
		}

		/// <summary>
		/// Only a child that allows more than one context type is resolved. The search walks up the
		/// ancestors to the first node whose required context is not Error. For example, with
		/// allowed types [A, B], an ancestor that requires B gives B, while one that requires C
		/// gives A, the first allowed type.
		/// </summary>
		public static DataContextType FindBestChildNodeRequiredContext( ContextBasedNode childNode, CollationFlowNode parentNode )
		{
			if( childNode != null && childNode.AllowedContextTypes.Count > 1 )
			{
				// Find the current required context type
				DataContextType parentContextType = DataContextType.Error;
				for( ; parentNode != null; parentNode = parentNode.Parent )
				{
					parentContextType = GetRequiredContextType( parentNode );
					if( parentContextType != DataContextType.Error )
						break;
				}

				// Make sure it is supported by the child node, if it's not supported by the child then use the first supported
				// context type from the child
				if( parentContextType != DataContextType.Error )
				{
					List<DataContextType> allowedContextTypes = childNode.AllowedContextTypes;

					if( allowedContextTypes.Contains( parentContextType ) )
						return parentContextType;

					return allowedContextTypes[ 0 ];
				}
			}

			return DataContextType.Error;
		}

		/// <summary>
		/// Nodes that are not context based report Error, so the ancestor search skips past them.
		/// </summary>
		private static DataContextType GetRequiredContextType( CollationFlowNode node )
		{
			var contextSensitiveNode = node as ContextBasedNode;
			if( contextSensitiveNode != null )
				return contextSensitiveNode.RequiredContextType;
			return DataContextType.Error;
		}
	}
}
