using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Licensing;
using MessageDialogApp;
using Xunit;

namespace Program.Tests
{
    public class WindowAndLicenceTests
    {
        [Fact]
        public void ProgressFormShowsItsBarFillingTheWindowAndLetsTheCallerAdvanceIt()
        {
            using (ProgressForm form = new ProgressForm())
            {
                Assert.Equal(new Size(123, 10), form.ClientSize);
                Assert.Equal(new Size(123, 10), form.progressBar1.Size);
                form.Show();
                Application.DoEvents();

                // Mono widens a shown tool window to fit its title bar; the docked bar follows.
                Assert.Equal(DockStyle.Fill, form.progressBar1.Dock);
                Assert.Equal(form.ClientSize, form.progressBar1.Size);
                Assert.Equal(65, form.progressBar1.Value);
                Assert.True(form.TopMost);
                Assert.Equal(FormBorderStyle.FixedToolWindow, form.FormBorderStyle);
                form.progressBar1.Value = 100;
                Assert.Equal(100, form.progressBar1.Value);
                form.Close();
            }
        }

        [Fact]
        public void LicenceGuardRefusesEveryLicence()
        {
            TypeInitializationException refusal = Assert.Throws<TypeInitializationException>(() => LicenseGuard.IsLicenseValid());

            Assert.IsType<LicenseException>(refusal.InnerException);
        }
    }
}
