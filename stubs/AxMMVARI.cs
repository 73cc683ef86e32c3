// Stand-in for AxMMVARILib.AxMMVARI, the ActiveX control of the MMVARI sound-card modem program
// (digital modes), with only the members FrmMMVARI uses. There is no modem behind it: text handed to
// ReceiveText comes out as decoded text (TextReceived), text to send is kept in Transmitted and
// reported as sent (TextSent), and it draws an empty spectrum area.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AxMMVARILib
{
	public class AxMMVARI : Control
	{
		public event EventHandler<string> TextSent;
		public event EventHandler<string> TextReceived;

		public AxMMVARI()
		{
			BackColor = Color.Black;
			ForeColor = Color.LightGreen;
		}

		/// <summary>Modem mode, e.g. RTTY, PSK.</summary>
		public string Mode { get; set; } = "RTTY";

		public bool Transmitting { get; private set; }

		/// <summary>Everything the modem was asked to send, in order.</summary>
		public string Transmitted { get; private set; } = string.Empty;

		/// <summary>
		/// Delivers text as if the modem had decoded it from the sound card.
		/// </summary>
		public void ReceiveText(string text)
		{
			TextReceived?.Invoke(this, text);
		}

		/// <summary>
		/// Sends the text at once (nothing is modulated) and reports it as sent.
		/// </summary>
		public void SendText(string text)
		{
			Transmitting = true;
			Transmitted += text;
			TextSent?.Invoke(this, text);
			Transmitting = false;
		}

		public void AbortTX()
		{
			Transmitting = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			TextRenderer.DrawText(e.Graphics, "MMVARI " + Mode, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
