/*
 * Builds an in-memory tree for an accordion menu. The root holds a list of groups, and each group
 * holds entries typed by the shared abstract base. Each item holds its own list of sub-groups, so
 * groups and items can nest to any depth. Every node keeps the options object it was built with
 * and exposes it through the base class, and both concrete node types show that object's Name as
 * their text. The constructors create the lists empty, and callers fill them.
 */
using System.Collections.Generic;

namespace LormeNix.DevEx.Structure.Accordion
{
      public class AccordionCommandTree
      {
            /// <summary>
            /// Readonly fixes only the reference; callers add and remove groups through Groups.
            /// </summary>
            readonly List<AccordionCommandTreeGroup> _groups;

            public List<AccordionCommandTreeGroup> Groups
            {
                  get
                  {
                        return _groups;
                  }
            }

            public AccordionCommandTree()
            {
                  _groups = new List<AccordionCommandTreeGroup>();
            }
      }

      public class AccordionCommandTreeGroup : AccordionCommandTreeItemBase
      {
            /// <summary>
            /// Typed as the base class so that one group can hold items and nested groups side by
            /// side.
            /// </summary>
            readonly List<AccordionCommandTreeItemBase> _items;

            public List<AccordionCommandTreeItemBase> Items
            {
                  get
                  {
                        return _items;
                  }
            }

            public AccordionCommandTreeGroup(AccordionGroupOptions options) : base(options)
            {
                  _items = new List<AccordionCommandTreeItemBase>();
            }

            public override string ToString()
            {
                  return Options.Name;
            }
      }

      public class AccordionCommandTreeItem : AccordionCommandTreeItemBase
      {
            List<AccordionCommandTreeGroup> _groups;

            /// <summary>
            /// The setter lets callers swap in another list or null, and the empty list made by the
            /// constructor is then dropped.
            /// </summary>
            public List<AccordionCommandTreeGroup> subGroups
            {
                  get
                  {
                        return _groups;
                  }
                  set
                  {
                        _groups = value;
                  }
            }

            /// <summary>
            /// Starts as false, as does _visible, since the constructor sets neither.
            /// </summary>
            bool _enabled;

            public bool Enabled
            {
                  get
                  {
                        return _enabled;
                  }
                  set
                  {
                        _enabled = value;
                  }
            }

            bool _visible;

            public bool Visible
            {
                  get
                  {
                        return _visible;
                  }
                  set
                  {
                        _visible = value;
                  }
            }

            public AccordionCommandTreeItem(AccordionItemOptions options) : base(options)
            {
                  _groups = new List<AccordionCommandTreeGroup>();
            }

            public override string ToString()
            {
                  return Options.Name;
            }
      }

      public abstract class AccordionCommandTreeItemBase
      {
            readonly AccordionGroupOptions _options;

            public AccordionGroupOptions Options
            {
                  get
                  {
                        return _options;
                  }
            }

            /// <summary>
            /// Stores options as given without a check; a null value makes ToString on either
            /// derived node throw, because it reads Options.Name.
            /// </summary>
            public AccordionCommandTreeItemBase(AccordionGroupOptions options)
            {
                  _options = options;
            }
      }
}
