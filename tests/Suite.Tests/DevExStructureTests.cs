using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Accordion;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 235 (LormeNix.DevEx.Structure.dll): the DevExpress WinForms wrappers, over the
    // stand-ins in stubs/DevExpress.*.v22.1; the grid runs on the tests' Xvfb screen.
    public sealed class DevExStructureTests
    {
        public sealed class Part
        {
            public Part(string name, int quantity)
            {
                Name = name;
                Quantity = quantity;
            }

            public string Name { get; }

            public int Quantity { get; }
        }

        // A grid control with its main view, joined as the grid split container joins them.
        private static LormeNixDevExGridControl GridOf(out LormeNixDevExGridView view)
        {
            var grid = new LormeNixDevExGridControl();
            view = new LormeNixDevExGridView();
            grid.MainView = view;
            grid.AddView(view);
            view.GridControl = grid;
            grid.DataSource = new List<Part> { new Part("Stud", 12), new Part("Plate", 3) };
            return grid;
        }

        [Fact]
        public void TheGridShowsItsDataSourceRowsOnAForm()
        {
            LormeNixDevExGridControl grid = GridOf(out LormeNixDevExGridView view);
            using (var form = new Form())
            {
                grid.AddSelfToUserControl(form.Controls);
                form.Show();
                Application.DoEvents();

                var shown = Assert.IsAssignableFrom<DataGridView>(Assert.Single(form.Controls.Cast<Control>()));
                Assert.Same(grid.Control, shown);
                Assert.Equal(2, shown.Rows.Count);
                Assert.Equal("Plate", shown.Rows[1].Cells["Name"].Value);
                Assert.Equal(2, view.DataRowCount);
                Assert.Equal("Stud", ((Part)view.GetRow(0)).Name);
                Assert.Null(view.GetRow(2));
            }
        }

        // A column the view is given is what the grid shows, under its caption; the wrapper of the
        // column is found again through the view's columns.
        [Fact]
        public void TheGridShowsTheViewsColumnsUnderTheirCaptions()
        {
            LormeNixDevExGridControl grid = GridOf(out LormeNixDevExGridView view);
            var column = new LormeNixDevExGridColumn(view, "Quantity", "Count");
            using (var form = new Form())
            {
                grid.AddSelfToUserControl(form.Controls);
                form.Show();
                Application.DoEvents();

                var shown = (DataGridView)grid.Control;
                Assert.Equal("Count", Assert.Single(shown.Columns.Cast<DataGridViewColumn>()).HeaderText);
                Assert.Equal(3, shown.Rows[1].Cells[0].Value);
                Assert.Same(column, view.Columns.ColumnByFieldName("Quantity"));
                Assert.Same(view, column.ViewAsGridView);
            }
        }

        [Fact]
        public void TypedTextBecomesTheColumnsType()
        {
            Assert.Equal(2.5, LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("2.5", typeof(double)));
            Assert.Null(LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("", typeof(double)));
        }

        // Booleans read the invariant words and the display texts; enums their display names (any
        // case), then their member names; text of another kind goes to the type's converter, and
        // text it can't read gives null.
        [Fact]
        public void BooleansAndEnumsAreReadByTheirTextsAndOtherTextGoesToTheConverter()
        {
            Assert.Equal(false, LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("false", typeof(bool)));
            Assert.Equal(true, LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("True", typeof(bool)));
            Assert.Null(LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("Yes", typeof(bool)));

            Assert.Equal(Direction.SouthEast, LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("southeast", typeof(Direction)));
            Assert.Equal(Direction.WestAlternative, LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("WestAlternative", typeof(Direction)));
            Assert.Null(LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("Sideways", typeof(Direction)));

            Assert.Null(LormeNixDevExRepositoryItemTextEdit.ConvertTextToType("two", typeof(double)));
        }

        // The editor a grid cell opens for the wrapper parses what is typed into the column's type,
        // and shows a boolean value as its display text.
        [Fact]
        public void TheCellEditorParsesTypedTextAndShowsBooleansAsText()
        {
            var item = new LormeNixDevExRepositoryItemTextEdit(typeof(double));
            var editor = Assert.IsAssignableFrom<TextEdit>(((RepositoryItem)item.Component).CreateEditor());

            editor.Text = "2.5";
            Assert.Equal(2.5, editor.EditValue);

            var shown = new ConvertEditValueEventArgs(true);
            item.TextEdit_ParseEditValue(editor, shown);
            Assert.True(shown.Handled);
            Assert.Equal("True", shown.Value);
            var blank = new ConvertEditValueEventArgs(string.Empty);
            item.TextEdit_ParseEditValue(editor, blank);
            Assert.False(blank.Handled);
        }

        // The quick command panel updates its accordion as the commands change (QuickCommandHelper):
        // a nested group left out of one update is hidden, and shown again when it comes back.
        [Fact]
        public void ANestedGroupLeftOutOfOneUpdateIsShownAgainWhenItComesBack()
        {
            AccordionCommandTree Tree(bool withNested)
            {
                var top = new AccordionCommandTreeGroup(new AccordionGroupOptions("Trusses"));
                top.Items.Add(new AccordionCommandTreeItem(new AccordionItemOptions("Design")) { Enabled = true, Visible = true });
                var nested = new AccordionCommandTreeGroup(new AccordionGroupOptions("Edit"));
                nested.Items.Add(new AccordionCommandTreeItem(new AccordionItemOptions("Move")) { Enabled = true, Visible = true });
                if (withNested)
                    top.Items.Add(nested);
                var tree = new AccordionCommandTree();
                tree.Groups.Add(top);
                return tree;
            }

            Control accordion = LormeNixAccordionHelper.CreateAccordionControl(new AccordionControlOptions("Quick"));
            LormeNixAccordionHelper.PopulateAccordionControl(accordion, Tree(true));
            LormeNixAccordionHelper.UpdateAccordionControl(accordion, Tree(false), false);
            LormeNixAccordionHelper.UpdateAccordionControl(accordion, Tree(true), false);

            AccordionControlElement edit = ((AccordionControl)accordion).Elements[0].Elements.Single(e => e.Text == "Edit");
            Assert.True(edit.Visible && edit.Enabled);
        }
    }
}
