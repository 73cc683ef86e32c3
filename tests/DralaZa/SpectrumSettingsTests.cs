using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DralaZa.SpectrumSource;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// Each source's settings window, opened the way the program opens it (Setup shows it as a
    /// dialog), and the AGC tuning window.
    /// </summary>
    public class SpectrumSettingsTests
    {
        /// <summary>
        /// Runs show, closes the first window that opens and returns it (a window another test
        /// left open is not it).
        /// </summary>
        static Form Opened(Action show)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Form opened = null;
            bool visible = false;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    opened = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f));
                    if (opened == null) return;
                    timer.Stop();
                    visible = opened.Visible;
                    opened.Close();
                };
                timer.Start();
                show();
            }
            Assert.True(visible);
            return opened;
        }

        [Theory]
        [InlineData(typeof(SpectrumSourceIcomIC7300), typeof(FrmSpectrumSourceICOMConfig))]
        [InlineData(typeof(SpectrumSourceK4), typeof(FrmSpectrumSourceK4Config))]
        [InlineData(typeof(SpectrumSourceSpyServer), typeof(FrmSpectrumSourceSpyServerConfig))]
        [InlineData(typeof(SpectrumSourceSDRPlayService), typeof(FrmSpectrumSourceSDRPlayServiceConfig))]
        [InlineData(typeof(SpectrumSourceExtIO), typeof(FrmSpectrumSourceExtIOConfig))]
        public void SourceSetupOpensItsSettingsWindow(Type sourceType, Type formType)
        {
            var source = (ISpectrumSource)Activator.CreateInstance(sourceType);
            Form form = Opened(() => source.Setup(new Hashtable(), null, 1));
            Assert.IsType(formType, form);
        }

        [Fact]
        public void AGCTuningWindowOpens()
        {
            using (var form = new FrmSpectrumTest())
                Assert.IsType<FrmSpectrumTest>(Opened(() => form.ShowDialog()));
        }
    }
}
