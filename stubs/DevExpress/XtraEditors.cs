// Stand-in for the DevExpress XtraEditors and XtraTab controls, built on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// This is a plain form that draws no skin, unlike the DevExpress XtraForm, which paints its
    /// frame in the current skin.
    /// </summary>
    public class XtraForm : Form { }

    public class SimpleButton : Button { }

    public enum LabelAutoSizeMode { Default, None }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; }
            set { AutoSize = (LabelAutoSizeMode.None != value); }
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        private bool m_ShowCaption = true;

        public bool ShowCaption { get { return m_ShowCaption; } set { m_ShowCaption = value; Invalidate(); } }
        /// <summary>
        /// Text reads empty while ShowCaption is false, unlike DevExpress, which keeps returning
        /// the caption and only hides the caption bar.
        /// </summary>
        public override string Text { get { return m_ShowCaption ? base.Text : string.Empty; } set { base.Text = value; } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }

        public new BorderStyles BorderStyle
        {
            get { return (System.Windows.Forms.BorderStyle.None == base.BorderStyle) ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = (BorderStyles.NoBorder == value) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties.Changed = ApplyProperties; }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public event EventHandler EditValueChanged;

        private void ApplyProperties()
        {
            AppearanceObject appearance = Properties.Appearance;
            ForeColor = appearance.ForeColor;
            TextAlign = (appearance.Options.UseTextOptions && HorzAlignment.Far == appearance.TextOptions.HAlignment) ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            PasswordChar = Properties.PasswordChar;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            MaskProperties mask = Properties.Mask;
            // A numeric mask here lets only digits through, and no more of them than the EditMask
            // string has characters. DevExpress instead reads EditMask as a numeric format such as
            // n2 and also accepts the signs and separators that format allows.
            if (MaskType.Numeric == mask.MaskType && !char.IsControl(e.KeyChar) &&
                (!char.IsDigit(e.KeyChar) || TextLength - SelectionLength >= mask.EditMask.Length))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }

    public class ComboBoxEdit : UserControl
    {
        private readonly TextBox m_Box = new TextBox { Dock = DockStyle.Fill, BackColor = SystemColors.Window };
        /// <summary>
        /// One combo button is always drawn and Properties.Buttons is ignored, unlike DevExpress,
        /// which draws the buttons in that collection.
        /// </summary>
        private readonly Control m_Button = new Control { Dock = DockStyle.Right, Width = 17 };
        private object m_EditValue;
        private bool m_Showing;

        public ComboBoxEdit()
        {
            Properties.Changed = delegate
            {
                m_Box.ReadOnly = (TextEditStyles.DisableTextEditor == Properties.TextEditStyle);
                m_Box.ForeColor = Properties.Appearance.ForeColor;
            };
            Controls.Add(m_Box);
            Controls.Add(m_Button);
            m_Box.TextChanged += delegate
            {
                if (!m_Showing)
                {
                    SetValue(m_Box.Text, false);
                }
                OnTextChanged(EventArgs.Empty);
            };
            m_Box.MouseDown += delegate { if (m_Box.ReadOnly) ShowList(); };
            m_Box.KeyDown += Box_KeyDown;
            m_Button.MouseDown += delegate { ShowList(); };
            m_Button.Paint += (sender, e) => ControlPaint.DrawComboButton(e.Graphics, m_Button.ClientRectangle, m_Button.Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();
        public event EventHandler EditValueChanged;
        public event EventHandler SelectedIndexChanged;

        public object EditValue { get { return m_EditValue; } set { SetValue(value, true); } }
        public override string Text { get { return m_Box.Text; } set { SetValue(value, true); } }
        public int SelectedIndex { get { return Properties.Items.IndexOf(m_EditValue); } set { SetValue((0 > value) ? null : Properties.Items[value], true); } }
        public object SelectedItem { get { return (0 > SelectedIndex) ? null : m_EditValue; } set { SelectedIndex = Properties.Items.IndexOf(value); } }

        public new bool Focus() { return m_Box.Focus(); }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            m_Box.BackColor = Enabled ? SystemColors.Window : SystemColors.Control;
        }

        private void SetValue(object value, bool show)
        {
            if (Equals(m_EditValue, value))
            {
                return;
            }
            int index = SelectedIndex;
            m_EditValue = value;
            if (show)
            {
                m_Showing = true;
                m_Box.Text = Convert.ToString(value);
                m_Showing = false;
            }
            if (index != SelectedIndex)
            {
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowList()
        {
            PopupList.Show(this, ClientRectangle, Properties.Items, SelectedIndex, Properties.DropDownRows, index => SelectedIndex = index);
        }

        private void Box_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.F4 == e.KeyCode || (e.Alt && Keys.Down == e.KeyCode))
            {
                ShowList();
            }
            else if ((Keys.Down == e.KeyCode || Keys.Up == e.KeyCode) && 0 < Properties.Items.Count)
            {
                SelectedIndex = Math.Max(0, Math.Min(Properties.Items.Count - 1, SelectedIndex + ((Keys.Down == e.KeyCode) ? 1 : -1)));
            }
            else
            {
                return;
            }
            e.Handled = true;
        }
    }

    internal class PopupList : Form
    {
        private readonly ListBox m_List = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        private PopupList(Action<int> picked)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Controls.Add(m_List);
            Deactivate += delegate { if (Visible) Close(); };
            m_List.MouseClick += delegate { Pick(picked); };
            m_List.KeyDown += (sender, e) =>
            {
                if (Keys.Enter == e.KeyCode) Pick(picked);
                else if (Keys.Escape == e.KeyCode) Close();
            };
        }

        ///<summary>Shows the items in a list below the bounds (client coordinates of the owner); a click or Enter picks one.</summary>
        internal static void Show(Control owner, Rectangle bounds, IEnumerable items, int selectedIndex, int rows, Action<int> picked)
        {
            PopupList popup = new PopupList(picked);
            foreach (object item in items)
            {
                popup.m_List.Items.Add(item);
            }
            popup.m_List.SelectedIndex = selectedIndex;
            popup.Bounds = new Rectangle(owner.PointToScreen(new Point(bounds.Left, bounds.Bottom)),
                new Size(bounds.Width, popup.m_List.ItemHeight * Math.Max(1, Math.Min(rows, popup.m_List.Items.Count)) + 4));
            popup.Show(owner.FindForm());
            popup.m_List.Focus();
        }

        private void Pick(Action<int> picked)
        {
            int index = m_List.SelectedIndex;
            Close();
            if (0 <= index)
            {
                picked(index);
            }
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties.Changed = delegate { Text = Properties.Caption; }; }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
    }

    public class RadioGroup : Panel
    {
        private int m_SelectedIndex = -1;

        public RadioGroup()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Properties.Changed = ApplyProperties;
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                if (value == m_SelectedIndex)
                {
                    return;
                }
                m_SelectedIndex = value;
                for (int index = 0; index < Controls.Count; ++index)
                {
                    ((RadioButton)Controls[index]).Checked = (index == value);
                }
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplyProperties()
        {
            if (Properties.Appearance.Options.UseBackColor)
            {
                BackColor = Properties.Appearance.BackColor;
            }
            base.BorderStyle = (BorderStyles.NoBorder == Properties.BorderStyle) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (Controls.Count != Properties.Items.Count)
            {
                Controls.Clear();
                foreach (RadioGroupItem item in Properties.Items)
                {
                    RadioButton button = new RadioButton { AutoSize = true, Checked = (Controls.Count == m_SelectedIndex) };
                    button.CheckedChanged += delegate { if (button.Checked) SelectedIndex = Controls.IndexOf(button); };
                    Controls.Add(button);
                }
            }
            for (int index = 0; index < Controls.Count; ++index)
            {
                Controls[index].Text = Properties.Items[index].Description;
                Controls[index].Enabled = Properties.Items[index].Enabled;
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int height = ClientSize.Height / Math.Max(1, Controls.Count);
            for (int index = 0; index < Controls.Count; ++index)
            {
                Controls[index].Location = new Point(2, index * height + (height - Controls[index].Height) / 2);
            }
        }
    }

    public class PictureEdit : PictureBox
    {
        private SuperToolTip m_SuperTip;
        private ToolTipController m_ToolTipController;

        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.CenterImage;
            Properties.Changed = delegate
            {
                if (Properties.Appearance.Options.UseBackColor)
                {
                    BackColor = Properties.Appearance.BackColor;
                }
                BorderStyle = (BorderStyles.NoBorder == Properties.BorderStyle) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            };
        }

        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        public object EditValue { get { return Image; } set { Image = (Image)value; } }
        public SuperToolTip SuperTip { get { return m_SuperTip; } set { m_SuperTip = value; m_ToolTipController?.SetSuperTip(this, value); } }
        public ToolTipController ToolTipController { get { return m_ToolTipController; } set { m_ToolTipController = value; value?.SetSuperTip(this, m_SuperTip); } }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// The look and feel is ignored and a standard Windows message box is shown, unlike
        /// DevExpress, which draws the box in that skin.
        /// </summary>
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public enum BorderStyles { Default, NoBorder }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        private readonly RepositoryItemComboBox m_Properties;

        internal ComboBoxItemCollection(RepositoryItemComboBox properties) { m_Properties = properties; }

        public void AddRange(IEnumerable items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, object item)
        {
            if (m_Properties.Sorted)
            {
                for (index = 0; index < Count && 0 >= string.Compare(this[index].ToString(), item.ToString(), StringComparison.CurrentCultureIgnoreCase); ++index) { }
            }
            base.InsertItem(index, item);
        }
    }

    public class RadioGroupItem
    {
        private bool m_Enabled = true;
        internal Action Changed;

        public RadioGroupItem(object value, string description) { Value = value; Description = description; }

        public object Value { get; }
        public string Description { get; }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; Changed?.Invoke(); } }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal Action Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            item.Changed = Changed;
            Changed?.Invoke();
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric }

    public class MaskProperties
    {
        public string EditMask { get; set; } = string.Empty;
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private BorderStyles m_BorderStyle;
        internal Action Changed;

        public RepositoryItem() { Appearance.Changed = OnChanged; }

        public string Name { get; set; }
        /// <summary>
        /// AutoHeight is only stored, so editors keep the height they are given. In DevExpress,
        /// true makes the editor's height follow its font.
        /// </summary>
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get { return m_BorderStyle; } set { m_BorderStyle = value; OnChanged(); } }

        internal void OnChanged() { Changed?.Invoke(); }

        /// <summary>
        /// BeginInit holds nothing back: each property change updates the editor at once, unlike
        /// DevExpress, which delays updates until EndInit. EndInit here only raises Changed once
        /// more.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char m_PasswordChar;

        public MaskProperties Mask { get; } = new MaskProperties();
        public char PasswordChar { get { return m_PasswordChar; } set { m_PasswordChar = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        private TextEditStyles m_TextEditStyle;

        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(this); }

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public TextEditStyles TextEditStyle { get { return m_TextEditStyle; } set { m_TextEditStyle = value; OnChanged(); } }
        public ComboBoxItemCollection Items { get; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_Caption;

        public string Caption { get { return m_Caption; } set { m_Caption = value; OnChanged(); } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items.Changed = OnChanged; }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        /// <summary>
        /// This is only stored, and the picture box takes no focus either way, unlike DevExpress,
        /// where true lets the editor be focused.
        /// </summary>
        public bool AllowFocused { get; set; } = true;
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage { get { return (XtraTabPage)SelectedTab; } set { SelectedTab = value; } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
