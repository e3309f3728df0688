// Stand-in for the LANNOLOR Solutions host's message dialogs (small modal forms with OK or Yes/No buttons),
// its dialog result and its exception policies (DssEntlib).
using System;
using System.Drawing;
using System.Windows.Forms;
using WinFormsResult = System.Windows.Forms.DialogResult;

namespace LANNOLOR.Solutions.Generic
{
	/// <summary>Same values as System.Windows.Forms.DialogResult.</summary>
	public enum DialogResult
	{
		None, OK, Cancel, Abort, Retry, Ignore, Yes, No
	}

	public static class Message
	{
		public static DialogResult ShowWarningDialog(string message, string caption)
		{
			return _Show(message, caption, SystemIcons.Warning, WinFormsResult.OK);
		}

		public static DialogResult ShowInformationDialog(string message, string caption)
		{
			return _Show(message, caption, SystemIcons.Information, WinFormsResult.OK);
		}

		public static DialogResult ShowConfirmationDialog(string message, string caption)
		{
			return _Show(message, caption, SystemIcons.Question, WinFormsResult.Yes, WinFormsResult.No);
		}

		/// <summary>Shows a modal form with the icon, the message and one button per result (named and labelled as the result).</summary>
		private static DialogResult _Show(string message, string caption, Icon icon, params WinFormsResult[] buttons)
		{
			using (Form form = new Form())
			{
				form.Name = "Message";
				form.Text = caption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
				form.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) });
				Label label = new Label { Text = message, Location = new Point(56, 16), AutoSize = true, MaximumSize = new Size(420, 0) };
				form.Controls.Add(label);
				Size text = label.GetPreferredSize(new Size(420, 0));
				form.ClientSize = new Size(Math.Max(text.Width + 76, 90 * buttons.Length + 20), Math.Max(text.Height, 32) + 68);
				for (int i = 0; i < buttons.Length; i++)
				{
					Button button = new Button { Text = buttons[i].ToString(), Name = buttons[i].ToString(), DialogResult = buttons[i], Size = new Size(80, 26) };
					button.Location = new Point(form.ClientSize.Width - 90 * (buttons.Length - i), form.ClientSize.Height - 38);
					form.Controls.Add(button);
					if (i == 0)
						form.AcceptButton = button;
					form.CancelButton = button;
				}
				return (DialogResult)form.ShowDialog();
			}
		}
	}

	/// <summary>The host's exception policies: the exception is logged; the result says whether the caller must rethrow.</summary>
	public static class DssEntlib
	{
		public static bool HandleUILayerException(Exception exception)
		{
			Console.Error.WriteLine("UI layer: " + exception);
			return false;
		}

		public static bool HandleBusinessLayerException(Exception exception)
		{
			Console.Error.WriteLine("Business layer: " + exception);
			return false;
		}
	}
}
