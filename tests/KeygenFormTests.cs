using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CFMetrajInstaller.Tests
{
    public class KeygenFormTests
    {
        // sha256sum of "ali@example.com|AB12-CD34|2099-12-31|Lifetime|YOUR_SECRET_SALT"
        private const string LifetimeDigest = "463f2d16675aa900dea076c142c7f4cb929d26c10d47acda5650d77f133b69fc";
        // sha256sum of "ali@example.com|AB12-CD34|2027-01-18|Trial|YOUR_SECRET_SALT"
        private const string TrialDigest = "9b20e1f8d13036cec53dbed6c9cf41d63bdfe0e4d817c6e19dd9cf52b462617a";

        // Boxes in the order the form adds them: e-mail, machine ID, expiry, code.
        private static void WithForm(Action<KeygenForm, TextBox[], ComboBox, Button> test)
        {
            using (var form = new KeygenForm())
            {
                form.Show();
                test(form, form.Controls.OfType<TextBox>().ToArray(),
                    form.Controls.OfType<ComboBox>().Single(), form.Controls.OfType<Button>().Single());
            }
        }

        [Fact]
        public void GenerateTrimsEmailAndUpperCasesMachineId()
        {
            WithForm((form, boxes, type, button) =>
            {
                boxes[0].Text = "  ali@example.com ";
                boxes[1].Text = " ab12-cd34 ";
                button.PerformClick();
                Assert.Equal("463F2D16675AA900DEA0", boxes[3].Text);
            });
        }

        [Fact]
        public void TrialUnlocksExpiryAndLifetimeLocksItAgain()
        {
            WithForm((form, boxes, type, button) =>
            {
                boxes[0].Text = "ali@example.com";
                boxes[1].Text = "AB12-CD34";
                type.SelectedIndex = 1;
                Assert.Equal(DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), boxes[2].Text);
                Assert.True(boxes[2].Enabled);

                boxes[2].Text = "2027-01-18";
                button.PerformClick();
                Assert.Equal(TrialDigest.Substring(0, 20).ToUpper(), boxes[3].Text);

                type.SelectedIndex = 0;
                Assert.Equal("2099-12-31", boxes[2].Text);
                Assert.False(boxes[2].Enabled);
            });
        }

        [Fact]
        public void EmptyEmailShowsErrorAndNoCode()
        {
            WithForm((form, boxes, type, button) =>
            {
                boxes[1].Text = "AB12-CD34";
                string caption = null;
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                        if (box != null)
                        {
                            caption = box.Text;
                            box.Close();
                        }
                    };
                    timer.Start();
                    button.PerformClick();
                }
                Assert.Equal("Hata", caption);
                Assert.Equal("", boxes[3].Text);
            });
        }

        [Fact]
        public void CallerGetsFullSignatureAndShortKey()
        {
            Assert.Equal(LifetimeDigest, LicenseVerifier.GenerateSignature("ali@example.com", "AB12-CD34", "2099-12-31", "Lifetime"));
            Assert.Equal("463F2D16675AA900DEA0", LicenseVerifier.GenerateActivationKey("ali@example.com", "AB12-CD34", "2099-12-31", "Lifetime"));
        }
    }
}
