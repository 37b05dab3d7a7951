/*
 * Wraps MessageBox with one fixed caption so callers can show information, warning, error or
 * yes/no prompts in one call; Show is the same as ShowInfo.
 */
using System.Windows.Forms;

namespace cylerel.common
{
    /// <summary>
    /// 消息显示工具
    /// </summary>
    public static class Msg
	{
		//消息显示

		public static void Show(string message) { ShowInfo(message); }

		public static void ShowInfo(string message) 
		{ MessageBox.Show(message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information); }

        public static void ShowWarn(string message) 
		{ MessageBox.Show(message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning); }

        public static void ShowError(string message) 
		{ MessageBox.Show(message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error); }

        public static bool ShowQuest(string message) 
		{ 
            // Three buttons are shown, but only Yes returns true; No, Cancel and closing the box
            // all return false.
            DialogResult result = MessageBox.Show(message, "提示信息", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return result == DialogResult.Yes;
        }
	}
}
