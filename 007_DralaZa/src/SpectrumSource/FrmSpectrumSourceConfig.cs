/*
 * Base form for spectrum-source configuration dialogs that stores settings as strings in a shared
 * hashtable, appending the Vfo number to each key so every VFO keeps separate values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
	public class FrmSpectrumSourceConfig : Form
	{
		public ISpectrumSource		SpectrumSource { get; protected set; }
		protected Hashtable				RadioConfig;
		protected int					Vfo;

		protected bool GetValue(string key, bool defval)
		{
			// For example, key "Gain" with Vfo 1 looks up "Gain1".
			var k = key + Vfo.ToString();
			if (RadioConfig.ContainsKey(k))
				return (string)RadioConfig[k] == "true";
			return defval;
		}

		protected int GetValue(string key, int defval)
		{
			var k = key + Vfo.ToString();
			if (RadioConfig.ContainsKey(k))
			{
				// A stored value that does not parse falls back to defval.
				if (Int32.TryParse((string)RadioConfig[k], out int val))
					return val;
			}
			return defval;
		}

		protected string GetValue(string key, string defval)
		{
			var k = key + Vfo.ToString();
			if (RadioConfig.ContainsKey(k))
				return(string)RadioConfig[k];
			return defval;
		}

		protected void SetValue(string key, bool val)
		{
			SetValue(key, val ? "true" : "false");
		}

		protected void SetValue(string key, int val)
		{
			SetValue(key, val.ToString());
		}

		protected void SetValue(string key, string val)
		{
			var k = key + Vfo.ToString();
			// Removing before adding replaces an existing value, because Hashtable.Add throws on a
			// duplicate key.
			if (RadioConfig.ContainsKey(k))
				RadioConfig.Remove(k);
			RadioConfig.Add(k, val);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ClientSize = new System.Drawing.Size(284, 261);
			this.Name = "FrmSpectrumSourceConfig";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
	}
}
