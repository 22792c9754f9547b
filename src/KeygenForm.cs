using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace CFMetrajInstaller
{
    public static class LicenseVerifier
    {
        private const string SECRET_SALT = "YOUR_SECRET_SALT";

        /// <summary>
        /// Returns the full 64-character lowercase digest of the same input that
        /// GenerateActivationKey shortens.
        /// </summary>
        public static string GenerateSignature(string email, string machineId, string expiry, string type)
        {
            // Field order, the "|" separators and the salt must match the verifying side exactly.
            // Any difference gives a different hash.
            string rawString = $"{email}|{machineId}|{expiry}|{type}|{SECRET_SALT}";
            return GetSha256(rawString);
        }

        public static string GenerateActivationKey(string email, string machineId, string expiry, string type)
        {
            string rawString = $"{email}|{machineId}|{expiry}|{type}|{SECRET_SALT}";
            string fullHash = GetSha256(rawString);
            // The code is the first 20 of the 64 hex characters, upper-cased. A checker must
            // compare the same prefix in the same case.
            return fullHash.Substring(0, 20).ToUpper();
        }

        public static string GetSha256(string text)
        {
            using (SHA256 sha256Hash = SHA256.Create())
            {
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder builder = new StringBuilder();
                foreach (byte b in bytes)
                {
                    // "x2" writes two lowercase hex digits per byte, so 32 bytes become 64
                    // characters.
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }

    public class KeygenForm : Form
    {
        private Label lblTitle;
        private Label lblEmail;
        private TextBox txtEmail;
        private Label lblMachineId;
        private TextBox txtMachineId;
        private Label lblType;
        private ComboBox cmbType;
        private Label lblExpiry;
        private TextBox txtExpiry;
        private Button btnGenerate;
        private Label lblCode;
        private TextBox txtCode;

        public KeygenForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Text = "JALNEDOR Metraj - Geliştirici Lisans Üretim Paneli (Keygen)";
            this.Width = 460;
            this.Height = 360;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            this.lblTitle = new Label { Text = "JALNEDOR Metraj Aktivasyon Kodu Üretici", Left = 20, Top = 15, Width = 400, Height = 25, Font = new Font("Arial", 12, FontStyle.Bold) };

            this.lblEmail = new Label { Text = "Müşteri E-Posta Adresi:", Left = 20, Top = 50, Width = 400, Height = 18 };
            this.txtEmail = new TextBox { Left = 20, Top = 70, Width = 400 };

            this.lblMachineId = new Label { Text = "Müşteri Bilgisayar Kimliği (Machine ID):", Left = 20, Top = 105, Width = 400, Height = 18 };
            this.txtMachineId = new TextBox { Left = 20, Top = 125, Width = 400 };

            this.lblType = new Label { Text = "Lisans Tipi:", Left = 20, Top = 160, Width = 150, Height = 18 };
            this.cmbType = new ComboBox { Left = 20, Top = 180, Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbType.Items.Add("Ömür Boyu (Lifetime)");
            cmbType.Items.Add("Deneme (Trial)");
            cmbType.SelectedIndex = 0;
            cmbType.SelectedIndexChanged += (s, e) => {
                if (cmbType.SelectedIndex == 0) {
                    txtExpiry.Text = "2099-12-31";
                    txtExpiry.Enabled = false;
                } else {
                    txtExpiry.Text = DateTime.Today.AddDays(30).ToString("yyyy-MM-dd");
                    txtExpiry.Enabled = true;
                }
            };

            this.lblExpiry = new Label { Text = "Geçerlilik Bitiş Tarihi (YYYY-MM-DD):", Left = 220, Top = 160, Width = 200, Height = 18 };
            this.txtExpiry = new TextBox { Text = "2099-12-31", Left = 220, Top = 180, Width = 200, Enabled = false };

            this.btnGenerate = new Button { Text = "AKTİVASYON KODU ÜRET", Left = 20, Top = 220, Width = 400, Height = 35, Font = new Font("Arial", 10, FontStyle.Bold) };
            this.btnGenerate.Click += new EventHandler(btnGenerate_Click);

            this.lblCode = new Label { Text = "Üretilen Lisans Kodu:", Left = 20, Top = 265, Width = 400, Height = 18 };
            this.txtCode = new TextBox { Left = 20, Top = 285, Width = 400, ReadOnly = true, Font = new Font("Consolas", 10, FontStyle.Bold) };

            this.Controls.Add(lblTitle);
            this.Controls.Add(lblEmail);
            this.Controls.Add(txtEmail);
            this.Controls.Add(lblMachineId);
            this.Controls.Add(txtMachineId);
            this.Controls.Add(lblType);
            this.Controls.Add(cmbType);
            this.Controls.Add(lblExpiry);
            this.Controls.Add(txtExpiry);
            this.Controls.Add(btnGenerate);
            this.Controls.Add(lblCode);
            this.Controls.Add(txtCode);
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            string email = txtEmail.Text.Trim();
            // The machine ID is upper-cased before hashing, but the e-mail keeps its case.
            // Verification must normalise the same way.
            string machineId = txtMachineId.Text.Trim().ToUpper();
            // The English word is hashed, not the combo box text.
            string type = cmbType.SelectedIndex == 0 ? "Lifetime" : "Trial";
            // Expiry is hashed as typed, so "2025-1-5" and "2025-01-05" give different codes.
            string expiry = txtExpiry.Text.Trim();

            // The type is not checked because a selection always exists.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(machineId) || string.IsNullOrEmpty(expiry))
            {
                MessageBox.Show("Lutfen tum alanlari doldurun!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string code = LicenseVerifier.GenerateActivationKey(email, machineId, expiry, type);
            txtCode.Text = code;
        }
    }
}
