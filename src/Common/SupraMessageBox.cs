/*
 * Wraps the DevExpress message box for Yes/No questions, drawn with the caller's look and feel.
 */
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

namespace GALRANIA.Common
{
	internal static class SupraMessageBox
	{
		///<summary>Asks a Yes/No question.</summary>
		internal static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption)
		{
			return XtraMessageBox.Show(lookAndFeel, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
