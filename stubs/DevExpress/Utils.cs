// Stand-in for DevExpress.Utils and DevExpress.LookAndFeel (appearance, tool tips, look and feel), built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Far }

    public enum ToolTipLocation { Default, RightBottom }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceObject
    {
        private Color m_ForeColor;
        private Color m_BackColor;
        internal Action Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color ForeColor { get { return m_ForeColor; } set { m_ForeColor = value; Changed?.Invoke(); } }
        /// <summary>
        /// Assigning a color leaves Options alone, unlike DevExpress, which then sets the matching
        /// Use flag. The editors here copy BackColor only when UseBackColor is also set.
        /// </summary>
        public Color BackColor { get { return m_BackColor; } set { m_BackColor = value; Changed?.Invoke(); } }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public void Add(string text) { Add(new ToolTipItem { Text = text }); }
    }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        internal string Text { get { return string.Join(Environment.NewLine, Items.Select(item => item.Text)); } }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipLocation ToolTipLocation { get; set; }
        public SuperToolTip SuperTip { get; set; }
    }

    public class ToolTipController : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private Form m_HintForm;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container.Add(this); }

        public int AutoPopDelay { get { return m_ToolTip.AutoPopDelay; } set { m_ToolTip.AutoPopDelay = value; } }

        internal void SetSuperTip(Control control, SuperToolTip superTip)
        {
            m_ToolTip.SetToolTip(control, superTip?.Text);
        }

        public void ShowHint(ToolTipControllerShowEventArgs e)
        {
            m_HintForm = Form.ActiveForm;
            if (null != m_HintForm)
            {
                Point point = m_HintForm.PointToClient(Cursor.Position);
                if (ToolTipLocation.RightBottom == e.ToolTipLocation)
                {
                    point.Offset(16, 16);
                }
                m_ToolTip.Show(e.SuperTip.Text, m_HintForm, point, AutoPopDelay);
            }
        }

        public void HideHint()
        {
            if (null != m_HintForm)
            {
                m_ToolTip.Hide(m_HintForm);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; private set; }

        /// <summary>
        /// Only the name is kept, unlike DevExpress, which repaints the controls that use the
        /// default look and feel in that skin.
        /// </summary>
        public void SetSkinStyle(string skinName) { SkinName = skinName; }
    }
}
