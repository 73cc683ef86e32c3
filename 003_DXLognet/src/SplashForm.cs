/*
 * Shows a borderless startup window with a version line read from the running assembly and a
 * growing status log. SetStatusText and CloseMe each re-enter themselves through Invoke when
 * called off the UI thread, so worker threads can call them directly. FormIsShown is set from the
 * Shown event, so a caller can wait for the window before sending updates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net
{
    public class SplashForm : Form
    {
        private delegate void CloseWndDelegate();

        private Label lbCreator;
        private Label lbStatus;
        private Label lbVersion;

        /// <summary>
        /// Starts unsignaled and, being manual-reset, stays set after Shown fires once.
        /// </summary>
        public ManualResetEvent FormIsShown = new ManualResetEvent(false);
        public string ScreenDeviceName = string.Empty;

        private IContainer components = null;

        public SplashForm()
        {
            InitializeComponent();

            lbStatus.Text = "";
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            lbVersion.Text = $"DEVTEST Version {name.Version.Major}.{name.Version.Minor}.{name.Version.Build}.{name.Version.Revision}";
            lbCreator.Refresh();
        }

        public void SetStatusText(string statusText)
        {
            if (lbStatus.InvokeRequired)
            {
                ShowStatusMessageDelegate d = new ShowStatusMessageDelegate(SetStatusText);
                // Invoke blocks until the UI thread runs the re-entered call, where InvokeRequired
                // is false.
                lbStatus.Invoke(d, new object[] { statusText });
            }
            else
            {
                // Messages accumulate one per line, and the bottom alignment keeps the newest at
                // the bottom.
                lbStatus.Text += "\n" + statusText;
                lbStatus.Refresh();
            }
        }

        public void CloseMe()
        {
            if (InvokeRequired)
            {
                CloseWndDelegate d = new CloseWndDelegate(CloseMe);
                Invoke(d);
            }
            else
            {
                Close();
            }
        }

        private delegate void ShowStatusMessageDelegate(string statusText);
        private void SplashForm_Shown(object sender, EventArgs e)
        {
            FormIsShown.Set();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
            this.lbCreator = new Label();
            this.lbStatus = new Label();
            this.lbVersion = new Label();
            this.SuspendLayout();
            // 
            // lbCreator
            // 
            this.lbCreator.BackColor = Color.Transparent;
            this.lbCreator.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbCreator.ForeColor = Color.White;
            this.lbCreator.Location = new Point(159, 92);
            this.lbCreator.Name = "lbCreator";
            this.lbCreator.Size = new Size(356, 23);
            this.lbCreator.TabIndex = 0;
            this.lbCreator.Text = "Created by Example Author, N0CALL";
            this.lbCreator.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbStatus
            // 
            this.lbStatus.BackColor = Color.Transparent;
            this.lbStatus.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lbStatus.ForeColor = Color.White;
            this.lbStatus.Location = new Point(12, 189);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(655, 175);
            this.lbStatus.TabIndex = 1;
            this.lbStatus.Text = "DXLog.net";
            this.lbStatus.TextAlign = ContentAlignment.BottomCenter;
            // 
            // lbVersion
            // 
            this.lbVersion.BackColor = Color.Transparent;
            this.lbVersion.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbVersion.ForeColor = Color.White;
            this.lbVersion.Location = new Point(61, 138);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new Size(557, 23);
            this.lbVersion.TabIndex = 2;
            this.lbVersion.Text = "Version 1.1.0";
            this.lbVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(680, 380);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbCreator);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "SplashForm";
            this.Shown += new EventHandler(this.SplashForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
