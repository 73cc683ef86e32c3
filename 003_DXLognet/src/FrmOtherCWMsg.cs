/*
 * Edits twelve extra messages, sends them through the main form, and loads or saves them as a text
 * file. The constructor keeps a reference to the caller's array, enables the F buttons only when
 * sending is active, and fills the text boxes from that array. OK checks every box with
 * ConditionalParser and, only if all pass, writes the texts back into that same array, so the
 * caller reads the edits from its own array. Function keys send the matching box and then run OK.
 * Load and save use lines of the form "F<n> <text>" in a file named after the given file name plus
 * "_ALT_MSGS.txt".
 */
using System;
using System.IO;
using System.Windows.Forms;


namespace DXLog.net
{

	/// <summary>
	/// Dialog form to enter additional CW sendable messages.
	/// </summary>
	public partial class FrmOtherCWMsg : Form
	{
		#region Members

		/// <summary>
		/// The caller's array itself, not a copy; it needs at least 12 entries because indices 0 to
		/// 11 are read on open and written back on OK.
		/// </summary>
		public string[] addMsgs;

		private string Folderpath;
		private string Filename;

		private FrmMain mainForm = null;
		private FrmMMVARI _mmvariForm = null;

		private string _mode = string.Empty;

		private ConditionalParser parser;
		private bool foundError;
		bool isSendingActive = false;

		#endregion

		#region Construction and Destruction

		public FrmOtherCWMsg()
		{
			InitializeComponent();
		}

		public FrmOtherCWMsg(FrmMain mainform, string mode, string[] messages, int radioNumber, bool SendingActive , string folderPath, string fileName)
		{
			InitializeComponent();

			addMsgs = messages;
			
			isSendingActive = SendingActive;
			
			mainForm = mainform;
			Folderpath = folderPath;
			Filename = fileName;
			_mode = mode;

			// The MMVARI form is fetched and its ManualRXSwitch cleared only when sending is
			// active and the mode is anything other than "CW".
			if (SendingActive)
			{
				if (_mode != "CW")
				{
					_mmvariForm = mainForm.GetMMVARIForm(radioNumber);
					_mmvariForm.ManualRXSwitch = false;
				}
			}

			FillValues();
		}

		#endregion

		private void FillValues()
		{
			btnF1.Enabled = isSendingActive;
			btnF2.Enabled = isSendingActive;
			btnF3.Enabled = isSendingActive;
			btnF4.Enabled = isSendingActive;
			btnF5.Enabled = isSendingActive;
			btnF6.Enabled = isSendingActive;
			btnF7.Enabled = isSendingActive;
			btnF8.Enabled = isSendingActive;
			btnF9.Enabled = isSendingActive;
			btnF10.Enabled = isSendingActive;
			btnF11.Enabled = isSendingActive;
			btnF12.Enabled = isSendingActive;

			// Text boxes are found by the names "txtMsg1" to "txtMsg12". If one is renamed in the
			// designer, the lookup returns null and setting Text throws.
			for (int i = 0; i < 12; ++i)
			{
				TextBox textBox = (TextBox)this.Controls[string.Format("txtMsg{0}", i + 1)];
				textBox.Text = addMsgs[i];
			}
		}

		#region Event Handler

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A fresh parser and a cleared flag on each click. Once foundError is set, checkSyntax
			// skips the rest, so with errors in MSG3 and MSG7 only MSG3 is shown and focused.
			parser = new ConditionalParser(null, null);
			foundError = false;

			// check syntax
			for (int i = 0; i < 12; ++i)
			{
				checkSyntax(i + 1);
			}

			// On an error the dialog stays open and addMsgs is left unchanged.
			if (!foundError)
			{
				for (int i = 0; i < 12; ++i)
				{
					TextBox textBox = (TextBox)this.Controls[string.Format("txtMsg{0}", i + 1)];
					addMsgs[i] = textBox.Text;
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void btnF_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			// The number comes from the button name, so "btnF10" gives 10, which selects txtMsg10
			// and is passed on as the message number. Blank or whitespace-only text is not sent.
			int i = int.Parse(button.Name.Replace("btnF", ""));

			// find the textbox
			TextBox textBox = (TextBox)this.Controls[("txtMsg" + i.ToString())];

			if (textBox.Text.Trim() == string.Empty)
				return;

			// send the message
			mainForm.SendOtherCWDigiMessage(i, textBox.Text);

		}

		private void ClickBtn(Keys keyCode)
		{
			// Keys do nothing here when sending is inactive, matching the disabled buttons.
			if (!isSendingActive) return;
			switch (keyCode)
			{
				case Keys.F1:
					btnF_Click(btnF1, null);
					break;
				case Keys.F2:
					btnF_Click(btnF2, null);
					break;
				case Keys.F3:
					btnF_Click(btnF3, null);
					break;
				case Keys.F4:
					btnF_Click(btnF4, null);
					break;
				case Keys.F5:
					btnF_Click(btnF5, null);
					break;
				case Keys.F6:
					btnF_Click(btnF6, null);
					break;
				case Keys.F7:
					btnF_Click(btnF7, null);
					break;
				case Keys.F8:
					btnF_Click(btnF8, null);
					break;
				case Keys.F9:
					btnF_Click(btnF9, null);
					break;
				case Keys.F10:
					btnF_Click(btnF10, null);
					break;
				case Keys.F11:
					btnF_Click(btnF11, null);
					break;
				case Keys.F12:
					btnF_Click(btnF12, null);
					break;
				default:
					break;
			}
		}

		private void FrmOtherCWMsg_KeyDown(object sender, KeyEventArgs e)
		{
			Keys keyCode = e.KeyCode;
			switch (keyCode)
			{
				case Keys.F1:
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
				case Keys.F5:
				case Keys.F6:
				case Keys.F7:
				case Keys.F8:
				case Keys.F9:
				case Keys.F10:
				case Keys.F11:
				case Keys.F12:
					// KeyPreview lets the form see keys before the focused text box, and
					// SuppressKeyPress keeps them from reaching it. The OK click follows even when
					// sending is inactive, so any function key validates and, if that passes,
					// closes the dialog.
					e.SuppressKeyPress = true;
					ClickBtn(e.KeyCode);
					btnOK.PerformClick(); // need to ensure changes are saved
					break;
				case Keys.Escape:
					e.SuppressKeyPress = true;
					btnCancel.PerformClick();
					break;
				case Keys.Return:
					e.SuppressKeyPress = true;
					btnOK.PerformClick();
					break;
				default:
					break;
			}

		}


		#endregion

		#region Helper Function

		private void FrmOtherCWMsg_Load(object sender, EventArgs e)
		{

		}


        private void checkSyntax(int index)
		{
			if (!foundError)
			{
				TextBox textBox = (TextBox)this.Controls[string.Format("txtMsg{0}", index)];
				parser.Resolve(textBox.Text);

				// A non-null ErrorString after Resolve counts as a syntax error.
				if (parser.ErrorString != null)
				{
					textBox.Focus();
					MessageBox.Show(parser.ErrorString, "MSG" + index.ToString(),
																  MessageBoxButtons.OK, MessageBoxIcon.Error,
																  MessageBoxDefaultButton.Button1);
					foundError = true;
				}
			}
		}
        #endregion

		private void btnLoad_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Title = "Load Messages",
				CheckFileExists = true,
				FileName = Path.GetFileNameWithoutExtension(Filename) + "_ALT_MSGS.txt",
				Filter = "Text files (*.txt)|*.txt",
				InitialDirectory = Folderpath
			};

			DialogResult openDialogResult;
			openDialogResult = openFileDialog.ShowDialog();

			if (openDialogResult != DialogResult.OK)
			{
				return;
			}

			if (openFileDialog.FileName == string.Empty)
			{
				return;
			}

			// Try to open the file.
			try
			{
				StreamReader sr = new StreamReader(openFileDialog.FileName);

				while (!sr.EndOfStream)
				{
					// The text is upper-cased here, so loaded messages are always in capitals.
					string localLine = sr.ReadLine().Trim().ToUpperInvariant();

					if (localLine.Length > 0)
					{
						int posn = localLine.IndexOf(' ');

						string key = string.Empty;
						string message = string.Empty;

						if (posn > -1)
						{
							// The first character, such as the F, is skipped. For "F10 CQ TEST",
							// posn is 3, key is "10 " and message is "CQ TEST"; int.TryParse
							// accepts the trailing space.
							key = localLine.Substring(1, posn);
							message = localLine.Substring(posn + 1);
						}
						else
						{
							// A line such as "F5" with no space gives key "5" and an empty
							// message, which clears box 5.
							key = localLine.Substring(1);
							message = string.Empty;
						}

						int id = 0;

						if (int.TryParse(key, out id))
						{
							string controlName = "txtMsg" + id.ToString();

							// Ids with no matching box, such as 13, are ignored. Boxes not named
							// in the file keep their current text.
							if (this.Controls.ContainsKey(controlName))
							{
								TextBox control = (TextBox)this.Controls[controlName];
								control.Text = message;
							}
						}
					}
				}

				sr.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Load Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ErrorLogger.ErrorLog.Warn("Alt MSGS load failed", ex);
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog
			{
				OverwritePrompt = true,
				FileName = Path.GetFileNameWithoutExtension(Filename) + "_ALT_MSGS.txt",
				Filter = "Text files (*.txt)|*.txt",
				InitialDirectory = Folderpath
			};

			DialogResult saveDialogResult = saveFileDialog.ShowDialog();

			// Only Cancel aborts; any other result goes on to write the file.
			if (saveDialogResult == DialogResult.Cancel)
			{
				return;
			}

			// Ok to write to the file specified
			try
			{
				// Clear out the file first
				if (File.Exists(saveFileDialog.FileName)) File.Delete(saveFileDialog.FileName);

				// create the new file
				FileStream LogStream = new FileStream(saveFileDialog.FileName, FileMode.CreateNew, FileAccess.Write, FileShare.None);

				StreamWriter sw = new StreamWriter(LogStream);

				// Writes twelve lines in the "F<n> <text>" form that btnLoad_Click reads back,
				// including empty messages as "F<n> ".
				for (int i = 1; i <= 12; i++)
				{
					string id = i.ToString();
					TextBox control = (TextBox)this.Controls["txtMsg" + id];
					sw.WriteLine("F" + id + " " + control.Text);
				}

				sw.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ErrorLogger.ErrorLog.Warn("Alt MSGS save failed", ex);
			}
		}
	}
}
