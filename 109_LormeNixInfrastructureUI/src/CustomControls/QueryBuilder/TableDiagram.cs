/*
 * Draws query objects as TableDecorator boxes on a Canvas, with black Path lines for the relations
 * between them, and turns user actions on those boxes into bound ICommands. Setting ItemCollection
 * runs AddChildrenTables, which places each new IQueryObject in one row and draws lines to tables
 * already present. Setting RemoveChildrenOldItemCollection to a non-null value clears the canvas
 * and runs the same step. Tables are identified by Title plus Alias, so repeated items are
 * skipped. A click stores the clicked table in CurrentItemCollection. The context menu and each
 * table's checkbox raise MouseRightButtonDownCommand or CheckBoxCommand through CommandHelper,
 * with the table as the parameter.
 */
using LormeNix.Foundation.UI.Controls.Commands;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Infrastructure.UI.CustomControls.QueryBuilder
{
    public class TableDiagram : Canvas, ICommandSource
    {
        /// <summary>
        /// The source of query objects to draw. Elements that are not IQueryObject are ignored but
        /// still count toward column positions.
        /// </summary>
        public static DependencyProperty ItemCollectionProperty = DependencyProperty.Register("ItemCollection", typeof(IEnumerable), typeof(TableDiagram), new PropertyMetadata(null));
        /// <summary>
        /// Works only as a trigger. Any non-null assignment rebuilds every table from
        /// ItemCollection, and the collection's own contents are never read.
        /// </summary>
        public static DependencyProperty RemoveChildrenOldItemCollectionProperty = DependencyProperty.Register("RemoveChildrenOldItemCollection", typeof(IEnumerable), typeof(TableDiagram), new PropertyMetadata(null));
        /// <summary>
        /// Holds a single TableDecorator, the one last clicked, which OnMouseDown sets.
        /// </summary>
        public static DependencyProperty CurrentItemCollectionProperty = DependencyProperty.Register("CurrentItemCollection", typeof(TableDecorator), typeof(TableDiagram), new PropertyMetadata(null));

        public IEnumerable ItemCollection
        {
            get { return (IEnumerable)GetValue(ItemCollectionProperty); }
            set { SetValue(ItemCollectionProperty, value); }
        }

        public IEnumerable RemoveChildrenOldItemCollection
        {
            get { return (IEnumerable)GetValue(RemoveChildrenOldItemCollectionProperty); }
            set { SetValue(RemoveChildrenOldItemCollectionProperty, value); }
        }

        public TableDecorator CurrentItemCollection
        {
            get { return (TableDecorator)GetValue(CurrentItemCollectionProperty); }
            set { SetValue(CurrentItemCollectionProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reassigning ItemCollection adds tables incrementally. Tables whose item has left the
            // collection stay on the canvas until a rebuild through
            // RemoveChildrenOldItemCollection.
            if (e.Property == ItemCollectionProperty)
            {
                // A null ItemCollection adds no tables.
                AddChildrenTables();
              
            }
            else if (e.Property == RemoveChildrenOldItemCollectionProperty)
            {
                if (RemoveChildrenOldItemCollection != null)
                {
                    // Clearing first removes both tables and relationship Paths. This lets every
                    // item be placed again at its index position and every line be redrawn from
                    // scratch.
                    Children.Clear();
                    AddChildrenTables();
                }
            }

        }


        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a click reported from a TableDecorator changes the current table. Clicks on
            // lines or on empty canvas leave CurrentItemCollection unchanged.
            if ( e.Source != null && e.Source is TableDecorator)
            {
                TableDecorator table = e.Source as TableDecorator;
                CurrentItemCollection = table;
            }

        }

        private void AddChildrenTables()
        {

            IQueryObject item;
            // i is the 1-based position in ItemCollection and advances for every element,
            // including skipped duplicates and non-IQueryObject elements. For example, the third
            // element goes to top 50 and left 50 + 3 * 200 = 650.
            int i = 1;
            if (ItemCollection == null)
            {
                return;
            }
            foreach (var businessObject in ItemCollection)
            {
                item = businessObject as IQueryObject;
                if (item != null)
                {
                    TableDecorator table = new TableDecorator(item);

                    // An existing table with the same Title and Alias keeps its place, menu and
                    // lines. The new decorator is then discarded.
                    if (!IsExistedItem(table))
                    {
                        CreateMenuItemsForBusinessObject(table);

                        SetTop(table, 50);
                        SetLeft(table, 50 + i * 200);
                        // The table is added to Children before its lines are built. This lets
                        // GetTableDecorator also find it when a relation points back to its own
                        // query object.
                        this.Children.Add(table);
                        table.CheckBoxDelegateCommand += Table_CheckBoxDelegateCommand;
                        // Lines only reach tables already on the canvas, meaning earlier items. A
                        // relation to an item placed later gets no line from this call.
                        table.RelationshipLineList = CreateRelationshipLine(table, item, 50, 50 + i * 200);
                    }

                }
                i = i + 1;
            }
        }





        private void Table_CheckBoxDelegateCommand(bool isChecked, TableDecorator tableDecorator)
        {
            // The parameter property is set before execution so the bound parameter and the
            // executed one agree. isChecked itself is not passed on.
            CheckBoxCommandParameter = tableDecorator;
            if (CheckBoxCommand != null)
            {
                CommandHelper.ExecuteCommand(this, CheckBoxCommand, SelectionChangedCommandTarget, CheckBoxCommandParameter);
            }
        }

        private void RemoveChildrenTables()
        {
            IQueryObject item;
            bool found = false;
            // Walks backwards so that removing a child does not shift the indexes still to be
            // visited. A child stays only if some IQueryObject has a Name equal to its Title and a
            // matching Alias.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                TableDecorator item2 = (TableDecorator)Children[i];
                found = false;

                foreach (var businessObject in ItemCollection)
                {
                    item = businessObject as IQueryObject;

                    if (item != null && item.Name.Equals(item2.Title) && item.Alias.Equals(item2.Alias))
                    {

                        found = true;
                    }

                }

                if (found == false)
                {
                    Children.Remove(item2);
                }
            }


        }


        /// <summary>
        /// Linear scan of the canvas children that matches on both Title and Alias. Path children
        /// fail the cast and are skipped.
        /// </summary>
        private bool IsExistedItem(TableDecorator table)
        {
            foreach (var item in Children)
            {
                TableDecorator tableDecorator = item as TableDecorator;
                if (tableDecorator != null && table.Title.Equals(tableDecorator.Title) && table.Alias.Equals(tableDecorator.Alias))
                {
                    return true;
                }
            }
            return false;

        }

        private void RemovedChildItem(TableDecorator tableDeleted)
        {
            if (tableDeleted != null)
            {
                // Removes every matching table, not just the first. The backward loop keeps
                // RemoveAt from skipping elements.
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    TableDecorator tableDecorator = this.Children[i] as TableDecorator;

                    if (tableDecorator != null && tableDeleted.Title.Equals(tableDecorator.Title) && tableDecorator.Alias.Equals(tableDeleted.Alias))
                    {
                        this.Children.RemoveAt(i);
                    }
                }
            }
        }

        private void RemovedRelationshipLine(TableDecorator tableDeleted)
        {
            // Only the Path visuals leave the canvas. The RelationshipLine entries stay in this
            // table's list and in the lists of the tables at the other ends.
            for (int i = tableDeleted.RelationshipLineList.Count - 1; i >= 0; i--)
            {

                Path pathRelationshipLine = tableDeleted.RelationshipLineList[i].PathLine;
                this.Children.Remove(pathRelationshipLine);
            }

        }

        /// <summary>
        /// Matches on Title alone and returns the first in child order. With two aliases of the
        /// same query object, the one added earlier wins.
        /// </summary>
        public TableDecorator GetTableDecorator(string queryObjectName)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                TableDecorator tableDecorator = this.Children[i] as TableDecorator;

                if (tableDecorator != null && tableDecorator.Title.Equals(queryObjectName))
                {
                    return tableDecorator;
                }

            }
            return null;
        }

        /// <summary>
        /// For each relation, draws a line from every table whose business object Name equals the
        /// relation's child query object name to tableAdd. The line starts at that table's left
        /// edge and child-property row and ends at tableAdd's parent-property row. Every
        /// TableDecorator child is checked, so each alias of the related object gets its own line.
        /// Each line is recorded in relationLines and in tableAdd's list. When tableAdd is null,
        /// nothing is drawn.
        /// </summary>
        public void CreateRelationshipLineForAddChildBusinessObject(TableDecorator tableAdd, IQueryObject item, List<RelationshipLine> relationLines)
        {
            foreach (var itemReladtionship in item.QueryObjectRelations)
            {
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    if (Children[i] is TableDecorator)
                    {

                        TableDecorator table = Children[i] as TableDecorator;
                        if (table.TableDecoratorBusinessObject.Name.Equals(itemReladtionship.ChildQueryProperty.QueryObjectChild.Name))
                        {
                            Path pathlLine = new Path();
                            pathlLine.Stroke = Brushes.Black;
                            pathlLine.StrokeThickness = 3.0;
                            LineGeometry lineGeometry = new LineGeometry();
                            // The start point is the related table's left edge, offset vertically
                            // by the row position of the child property.
                            lineGeometry.StartPoint = new Point(GetLeft(table), GetTop(table) + table.GetLocation(itemReladtionship.ChildQueryProperty.Name));
                            TableDecorator tableChild = tableAdd;
                            if (tableChild != null)
                            {
                                double left = GetLeft(tableChild);
                                double top = GetTop(tableChild) + tableChild.GetLocation(itemReladtionship.ParentQueryProperty.Name);
                                lineGeometry.EndPoint = new Point(left, top);
                                pathlLine.Data = lineGeometry;
                                this.Children.Add(pathlLine);
                                RelationshipLine relationshipLine = new RelationshipLine(itemReladtionship.ChildQueryProperty, itemReladtionship.ParentQueryProperty, itemReladtionship.ParentQueryProperty.QueryObjectChild, itemReladtionship.ChildQueryProperty.QueryObjectChild, lineGeometry, pathlLine);
                                string toolTipMessAgeString = string.Format("{0}.{1} - {2}.{3}", relationshipLine.ParentBusinessObjectName, relationshipLine.ParentPropertyName, relationshipLine.ChildBusinessObjectName, relationshipLine.ChildPropertyName);
                                pathlLine.ToolTip = toolTipMessAgeString;
                                relationLines.Add(relationshipLine);
                                tableChild.RelationshipLineList.Add(relationshipLine);

                            }

                        }
                    }

                }

            }

        }

        /// <summary>
        /// Starts each line on the new table at (left, top + row offset of the parent property).
        /// For example, with left 650, top 50 and GetLocation returning 40, the start is (650, 90).
        /// The end point is the child-property row of the table found by title. A relation whose
        /// child table is not on the canvas yields no line.
        /// </summary>
        public List<RelationshipLine> CreateRelationshipLine(TableDecorator table, IQueryObject item, double top, double left)
        {
            List<RelationshipLine> relationshipLines = new List<RelationshipLine>();

            if (item.QueryObjectRelations.Count > 0)
            {
                foreach (var itemReladtionship in item.QueryObjectRelations)
                {

                    Path pathlLine = new Path();
                    pathlLine.Stroke = Brushes.Black;
                    pathlLine.StrokeThickness = 3.0;
                    LineGeometry lineGeometry = new LineGeometry();
                    lineGeometry.StartPoint = new Point(left, top + table.GetLocation(itemReladtionship.ParentQueryProperty.Name));
                    TableDecorator tableChild = GetTableDecorator(itemReladtionship.ChildQueryProperty.QueryObjectChild.Name);
                    if (tableChild != null)
                    {
                        double leftTableChild = GetLeft(tableChild);
                        double topTableChild = GetTop(tableChild) + tableChild.GetLocation(itemReladtionship.ChildQueryProperty.Name);
                        lineGeometry.EndPoint = new Point(leftTableChild, topTableChild);
                        pathlLine.Data = lineGeometry;
                        this.Children.Add(pathlLine);
                        // Each line is recorded twice: in the returned list, which becomes the new
                        // table's RelationshipLineList, and on the child table's list. This way,
                        // removing either table through RemovedRelationshipLine can find the
                        // shared Path.
                        RelationshipLine relationshipLine = new RelationshipLine(itemReladtionship.ChildQueryProperty, itemReladtionship.ParentQueryProperty, itemReladtionship.ParentQueryProperty.QueryObjectChild, itemReladtionship.ChildQueryProperty.QueryObjectChild, lineGeometry, pathlLine);
                        // The tooltip reads parent object.property, then " - ", then child
                        // object.property, for example "Order.CustomerId - Customer.Id".
                        string toolTipMessAgeString = string.Format("{0}.{1} - {2}.{3}", relationshipLine.ParentBusinessObjectName, relationshipLine.ParentPropertyName, relationshipLine.ChildBusinessObjectName, relationshipLine.ChildPropertyName);
                        pathlLine.ToolTip = toolTipMessAgeString;
                        relationshipLines.Add(relationshipLine);
                        tableChild.RelationshipLineList.Add(relationshipLine);
                    }

                }
            }

            return relationshipLines;

        }





        /// <summary>
        /// Each table gets its own ContextMenu. Each menu item carries the table in
        /// CommandParameter so the shared click handlers know which table was used, and no ICommand
        /// is set on the items.
        /// </summary>
        private void CreateMenuItemsForBusinessObject(TableDecorator table)
        {
            ContextMenu myContextMenu = new ContextMenu();
            table.ContextMenu = myContextMenu;

            MenuItem removeItem = new MenuItem();
            removeItem.Header = "Remove";
            removeItem.Name = "RemoveMenuItem";
            removeItem.CommandParameter = table;

            removeItem.Click += RemoveItem_Click;
            myContextMenu.Items.Add(removeItem);

            MenuItem relationshipItem = new MenuItem();
            relationshipItem.Header = "Add/Remove Relationship";
            relationshipItem.Name = "RelationshipMenuItem";
            relationshipItem.CommandParameter = table;
            relationshipItem.Click += AddRemoveRelationship_Click;

            myContextMenu.Items.Add(relationshipItem);


        }

        private void RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source != null)
            {
                MenuItem menuItem = e.Source as MenuItem;
                if (menuItem != null && menuItem.CommandParameter is TableDecorator)
                {
                    TableDecorator tableDecorator = menuItem.CommandParameter as TableDecorator;
                    if (tableDecorator != null)
                    {
                        //Prevent removing main object
                        if (tableDecorator.TableDecoratorBusinessObject.IsMain)
                        {
                            return;
                        }

                        // Removes every table with the same Title and Alias, together with its
                        // line Paths, before the command runs. The command therefore sees the
                        // canvas already without the table.
                        for (int i = Children.Count - 1; i >= 0; i--)
                        {
                            TableDecorator item = this.Children[i] as TableDecorator;

                            if (item != null && tableDecorator.Title.Equals(item.Title) && tableDecorator.Alias.Equals(item.Alias))
                            {
                                this.Children.RemoveAt(i);
                                RemovedRelationshipLine(item);
                            }
                        }


                        // Remove and Add/Remove Relationship both raise
                        // MouseRightButtonDownCommand with the table as the parameter. The routed
                        // args, whose Source is the clicked MenuItem, are passed along too.
                        MouseDownCommandParameter = tableDecorator;
                        if (MouseRightButtonDownCommand != null)
                        {
                            CommandHelper.ExecuteCommand(this, MouseRightButtonDownCommand, SelectionChangedCommandTarget, MouseDownCommandParameter,e);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Makes no change to the canvas. Relationship editing is left entirely to the bound
        /// command.
        /// </summary>
        private void AddRemoveRelationship_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source != null)
            {
                MenuItem menuItem = e.Source as MenuItem;
                if (menuItem != null && menuItem.CommandParameter is TableDecorator)
                {
                    TableDecorator tableDecorator = menuItem.CommandParameter as TableDecorator;
                    if (tableDecorator != null)
                    {
                        MouseDownCommandParameter = tableDecorator;
                        if (MouseRightButtonDownCommand != null)
                        {
                            CommandHelper.ExecuteCommand(this, MouseRightButtonDownCommand, SelectionChangedCommandTarget, MouseDownCommandParameter,e);
                        }
                    }
                }
            }
        }

        private void AddItem_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source != null && MouseDownAddObjectCommand != null)
            {
                // Unlike the other handlers, this one does not set its parameter. It passes
                // whatever MouseDownAddObjectCommandParameter currently holds.
                CommandHelper.ExecuteCommand(this, MouseDownAddObjectCommand, SelectionChangedCommandTarget, MouseDownAddObjectCommandParameter);
            }
        }



        #region => Copy code in ButtonBase => Command, SelectionChangedCommand, SelectionChangedCommandTarget, SelectionChangedCommandParameter


        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(TableDiagram), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(TableDiagram), new PropertyMetadata(null));
        public static readonly DependencyProperty MouseRightButtonDownCommandProperty = DependencyProperty.Register("MouseRightButtonDownCommand", typeof(ICommand), typeof(TableDiagram), new UIPropertyMetadata(null));
        public static readonly DependencyProperty MouseDownAddObjectCommandProperty = DependencyProperty.Register("MouseDownAddObjectCommand", typeof(ICommand), typeof(TableDiagram), new UIPropertyMetadata(null));
        public static DependencyProperty CheckBoxCommandProperty = DependencyProperty.Register("CheckBoxCommand", typeof(ICommand), typeof(TableDiagram), new PropertyMetadata(null));
     
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(TableDiagram), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectionChangedCommandTargetProperty = DependencyProperty.Register("SelectionChangedCommandTarget", typeof(IInputElement), typeof(TableDiagram), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(TableDiagram), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectionChangedCommandParameterProperty = DependencyProperty.Register("SelectionChangedCommandParameter", typeof(object), typeof(TableDiagram), new PropertyMetadata(null));
        /// <summary>
        /// Each menu click overwrites this before its command runs, so after a click it holds the
        /// last table used.
        /// </summary>
        public static readonly DependencyProperty MouseDownCommandParameterProperty = DependencyProperty.Register("MouseDownCommandParameter", typeof(object), typeof(TableDiagram), new PropertyMetadata(null));
        public static readonly DependencyProperty MouseDownAddObjectCommandParameterProperty = DependencyProperty.Register("MouseDownAddObjectCommandParameter", typeof(object), typeof(TableDiagram), new PropertyMetadata(null));
     
        /// <summary>
        /// Each checkbox change overwrites this with the table whose checkbox changed.
        /// </summary>
        public static readonly DependencyProperty CheckBoxCommandParameterProperty = DependencyProperty.Register("CheckBoxCommandParameter", typeof(Object), typeof(TableDiagram), new PropertyMetadata(null));

        /// <summary>
        /// Reads and writes SelectionChangedCommandProperty, so Command and SelectionChangedCommand
        /// are one value, and setting either changes both.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(SelectionChangedCommandProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandProperty, value);
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                return (ICommand)GetValue(SelectionChangedCommandProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandProperty, value);
            }
        }

        public ICommand MouseRightButtonDownCommand
        {
            get
            {
                return (ICommand)GetValue(MouseRightButtonDownCommandProperty);
            }
            set
            {
                SetValue(MouseRightButtonDownCommandProperty, value);
            }
        }

        public ICommand MouseDownAddObjectCommand
        {
            get
            {
                return (ICommand)GetValue(MouseDownAddObjectCommandProperty);
            }
            set
            {
                SetValue(MouseDownAddObjectCommandProperty, value);
            }
        }
        public ICommand CheckBoxCommand
        {
            get
            {
                return (ICommand)GetValue(CheckBoxCommandProperty);
            }
            set
            {
                SetValue(CheckBoxCommandProperty, value);
            }
        }
      

        /// <summary>
        /// Shares SelectionChangedCommandTargetProperty with SelectionChangedCommandTarget.
        /// </summary>
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(SelectionChangedCommandTargetProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandTargetProperty, value);
            }
        }

        /// <summary>
        /// Every command this control executes, including the menu and checkbox ones, receives this
        /// as its target.
        /// </summary>
        public IInputElement SelectionChangedCommandTarget
        {
            get
            {
                return (IInputElement)GetValue(SelectionChangedCommandTargetProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandTargetProperty, value);
            }
        }

        /// <summary>
        /// Shares SelectionChangedCommandParameterProperty with SelectionChangedCommandParameter.
        /// </summary>
        public Object CommandParameter
        {
            get
            {
                return (Object)GetValue(SelectionChangedCommandParameterProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandParameterProperty, value);
            }
        }

        public Object SelectionChangedCommandParameter
        {
            get
            {
                return (Object)GetValue(SelectionChangedCommandParameterProperty);
            }
            set
            {
                SetValue(SelectionChangedCommandParameterProperty, value);
            }
        }

        public Object MouseDownCommandParameter
        {
            get
            {
                return (Object)GetValue(MouseDownCommandParameterProperty);
            }
            set
            {
                SetValue(MouseDownCommandParameterProperty, value);
            }
        }

        public Object MouseDownAddObjectCommandParameter
        {
            get
            {
                return (Object)GetValue(MouseDownAddObjectCommandParameterProperty);
            }
            set
            {
                SetValue(MouseDownAddObjectCommandParameterProperty, value);
            }
        }

        public Object CheckBoxCommandParameter
        {
            get
            {
                return (Object)GetValue(CheckBoxCommandParameterProperty);
            }
            set
            {
                SetValue(CheckBoxCommandParameterProperty, value);
            }
        }
        #endregion
    
    }
}
