// Stand-in for the DevExpress XtraTreeList control (a flat list of nodes), built on System.Windows.Forms (DataGridView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior { public bool AllowIncrementalSearch { get; set; } }

    public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; }

    public class TreeListOptionsView
    {
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                Add(column);
            }
        }
    }

    public class TreeList : Control, ISupportInitialize
    {
        private readonly DataGridView m_Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = SystemColors.Window,
            ReadOnly = true,
        };

        public TreeList()
        {
            Nodes = new TreeListNodes(m_Grid);
            Controls.Add(m_Grid);
            m_Grid.CellMouseClick += (sender, e) => ShowEdit(e.ColumnIndex, e.RowIndex);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListNodes Nodes { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        /// <summary>
        /// parentNodeId is ignored in this stub, so every node becomes one more top-level grid row;
        /// DevExpress appends the node as a child of the node with that id.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(m_Grid, (object[])nodeData);
            TreeListNode node = new TreeListNode(row);
            m_Grid.Rows.Add(row);
            return node;
        }

        /// <summary>
        /// Only a combo box column editor opens in this stub, as a popup list after a mouse click
        /// in the cell; DevExpress also opens its other repository editors in place.
        /// </summary>
        private void ShowEdit(int columnIndex, int rowIndex)
        {
            TreeListColumn column = Columns.Find(each => each.GridColumn.Index == columnIndex);
            RepositoryItemComboBox edit = column?.ColumnEdit as RepositoryItemComboBox;
            if (0 <= rowIndex && null != edit && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly)
            {
                DataGridViewCell cell = m_Grid[columnIndex, rowIndex];
                Rectangle bounds = m_Grid.GetCellDisplayRectangle(columnIndex, rowIndex, false);
                PopupList.Show(m_Grid, bounds, edit.Items, edit.Items.IndexOf(cell.Value), edit.DropDownRows, index => cell.Value = edit.Items[index]);
            }
        }

        public TreeListNode FindNodeByFieldValue(string fieldName, object cellValue)
        {
            TreeListColumn column = Columns.Find(each => each.FieldName == fieldName);
            return Nodes.FirstOrDefault(node => Equals(node.GetValue(column), cellValue));
        }

        void ISupportInitialize.BeginInit() { }

        /// <summary>
        /// Grid columns exist here only after EndInit, so a column added later never shows. Of the
        /// view options, this stub applies only ShowIndicator. Width becomes a relative fill weight
        /// here, whereas in DevExpress it is a width in pixels.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            m_Grid.RowHeadersVisible = OptionsView.ShowIndicator;
            foreach (TreeListColumn column in Columns)
            {
                column.GridColumn = new DataGridViewTextBoxColumn();
                column.GridColumn.HeaderText = column.Caption;
                column.GridColumn.Name = column.FieldName;
                column.GridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                column.GridColumn.FillWeight = column.Width;
                column.GridColumn.Visible = column.Visible;
                column.GridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                m_Grid.Columns.Add(column.GridColumn);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        internal DataGridViewColumn GridColumn;

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly DataGridViewRow m_Row;

        internal TreeListNode(DataGridViewRow row)
        {
            m_Row = row;
            row.Tag = this;
        }

        public object GetValue(TreeListColumn column) { return m_Row.Cells[column.GridColumn.Index].Value; }
        public void SetValue(TreeListColumn column, object value) { m_Row.Cells[column.GridColumn.Index].Value = value; }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly DataGridView m_Grid;

        internal TreeListNodes(DataGridView grid) { m_Grid = grid; }

        internal int Count { get { return m_Grid.Rows.Count; } }

        public void Clear() { m_Grid.Rows.Clear(); }

        public IEnumerator<TreeListNode> GetEnumerator() { return m_Grid.Rows.Cast<DataGridViewRow>().Select(row => (TreeListNode)row.Tag).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
