/*
 * A settings dialog that copies the session's AppSettings into its controls on Load and writes
 * them back into Session.Config. Phone format, phone initial and the save-only-with-phone box go
 * into the config as soon as they change, while credentials, intervals and URL filters go in only
 * when OK is clicked. btnOK first takes a Mapster copy of the config and restores it if any step
 * throws, so a failed save leaves the config as it was. SdhInit holds back the phone-initial hint
 * until Load has filled the controls once.
 */
using Mapster;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Obsalin.Shared;
using Sunny.UI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {

        AppSession Session;
        /// <summary>
        /// Stays false until Load has run SetCfg. This keeps the change handlers from rebuilding
        /// the hint, and from writing the phone initial into the config, while the controls are
        /// first filled.
        /// </summary>
        bool SdhInit = false;

        public FrmIndonetworkCoIdSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;

            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            // Adds the form to App.TranslateForms and applies the current CT texts at once, so the
            // labels are set before the first display.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written straight into the config, not only on OK. Because SdhInit does not guard
            // this line, the selection SetCfg makes during Load or Reset also lands here.
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmIndonetworkCoIdSetting_Load(object sender, EventArgs e)
        {
            // Order matters: the controls are filled first, then SdhInit is set, and then the hint
            // is built once from the loaded values.
            SetCfg(Session.Config);
            SdhInit = true;

            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Only fills the controls from a new AppSettings. Through the change handlers, phone
            // format, phone initial and the checkbox reach Session.Config immediately; the other
            // fields wait for OK.
            SetCfg(new AppSettings());

        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var step = 0;
            // Adapt<AppSettings>() creates a separate AppSettings instance, so the values in this
            // snapshot can be copied back into Session.Config if a later step throws.
            var oldCfg = Session.Config.Adapt<AppSettings>();
            try
            {
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                // The step number is written into the debug line, so a log entry shows how far the
                // save got: 0 while copying the phone fields, 2 while filling defaults, 3 while
                // assigning and converting.
                step = 2;

                // Empty interval boxes are refilled with the current config values, so
                // Convert.ToInt32 below never sees "". Non-numeric text still throws and ends in
                // the catch block.
                if (IntervalListMin.Text == "") IntervalListMin.Text = $"{Session.Config.IntervalListMin}";
                if (IntervalListMax.Text == "") IntervalListMax.Text = $"{Session.Config.IntervalListMax}";
                if (IntervalNextPageMin.Text == "") IntervalNextPageMin.Text = $"{Session.Config.IntervalNextPageMin}";
                if (IntervalNextPageMax.Text == "") IntervalNextPageMax.Text = $"{Session.Config.IntervalNextPageMax}";
                if (IntervalDetailMin.Text == "") IntervalDetailMin.Text = $"{Session.Config.IntervalDetailMin}";
                if (IntervalDetailMax.Text == "") IntervalDetailMax.Text = $"{Session.Config.IntervalDetailMax}";

                // remove comma at the end of FilterUrls
                if (FilterUrls.Text.Right(1) == ",") FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);

                step = 3;
                Session.Config.Username = Username.Text;
                // Stored encrypted with EncryptRSA; SetCfg reverses this with DecryptRSA when the
                // form is filled.
                Session.Config.Password = Password.Text.EncryptRSA("");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;

                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);

                Session.Config.FilterUrls = FilterUrls.Text;

                // Reached only when every conversion above succeeded.
                Session.LastUpdate = DateTime.Now;
            }
            catch (Exception exc)
            {
                App.Debug($"SetAppCfgVarsFromForm: step[{step}], error [{exc.Message}]");

                // keep the settings as they were and the form from closing as OK
                oldCfg.Adapt(Session.Config);
                // With DialogResult None, the OK click does not close the dialog, so the user can
                // correct the bad value.
                DialogResult = DialogResult.None;
                MessageBox.Show(this, exc.Message, Text);
            }


        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first so that a config with an empty password leaves the box blank rather
            // than keeping the previous text.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;

            // FindStringExact returns -1 when no item matches, which leaves no selection. For
            // example, "+62xxx" selects index 1.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            // DecryptRSA runs only on a non-empty stored password.
            if (!string.IsNullOrEmpty(cfg.Password))
                Password.Text = cfg.Password.DecryptRSA("");

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;

            IntervalListMin.Text = $"{cfg.IntervalListMin}";
            IntervalListMax.Text = $"{cfg.IntervalListMax}";

            IntervalNextPageMin.Text = $"{cfg.IntervalNextPageMin}";
            IntervalNextPageMax.Text = $"{cfg.IntervalNextPageMax}";

            IntervalDetailMin.Text = $"{cfg.IntervalDetailMin}";
            IntervalDetailMax.Text = $"{cfg.IntervalDetailMax}";

            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            var cfg = CT.Current;
            Text = cfg.Options;


            TabOptions.Text = cfg.Options;
            TabFilters.Text = cfg.Filters;


            LblLogin.Text = cfg.Login;
            LblUsername.Text = cfg.Username;
            LblPassword.Text = cfg.Password;
            LblOptions.Text = cfg.Options;
            IsSaveOnlyHasPhone.Text = cfg.IsSaveOnlyHasPhone;

            LblInterval.Text = cfg.Interval;
            LblIntervalList.Text = cfg.GetList;
            LblIntervalNextPage.Text = cfg.NextPage;
            LblIntervalDetail.Text = cfg.GetDetail;

            // A chained assignment: all three unit labels get the same Seconds text.
            LblSecond1.Text =
            LblSecond2.Text =
            LblSecond3.Text = cfg.Seconds;


            LblFilterUrls.Text = cfg.FilterBlockedUrls;

            BtnReset.Text = cfg.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            var note = "";
            try
            {
                // Assigning Text back can raise TextChanged and re-enter this method; the second
                // pass finds no "+" left to remove.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("+", "");
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // The format is taken from the selected PhoneFormat text and used as the lead
                    // for each prefix.
                    var finalFormat = PhoneFormat.Text.GetBetween("{", "}");

                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Splits only on a comma followed by a space. "8, 21" gives two prefixes
                        // and a note like F8+ or F21+, where F is finalFormat. "8,21" stays a
                        // single prefix.
                        var prefixes = FilterPhoneInitial.Text.Split(new[] { ", " }, StringSplitOptions.None);
                        var items = new System.Collections.Generic.List<string>();
                        foreach (var prefix in prefixes)
                        {
                            items.Add(finalFormat + prefix + "+");
                        }
                        note = string.Join(" or ", items);
                    }
                }
            }
            catch (Exception exc)
            {
                App.Debug($"SetAppCfgVarsFromForm: error [{exc.Message}]");
            }
            // Runs even after an exception, so the label is always refreshed, with an empty note
            // followed by the localized PhoneInitial text.
            FilterPhoneInitialInfo.Text = note + " " + CT.Current.PhoneInitial;
        }

        #region Development Gen

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so this branch runs only if something
            // else sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tabs and wires the change, click and Load handlers. Because PhoneFormat
        /// is a DropDownList, its Text is always one of its three items or empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.Tab1 = new Sunny.UI.UITabControl();
            this.TabOptions = new System.Windows.Forms.TabPage();
            this.TabFilters = new System.Windows.Forms.TabPage();
            this.FilterUrls = new Sunny.UI.UITextBox();
            this.LblFilterUrls = new Sunny.UI.UILabel();
            this.LblSecond1 = new Sunny.UI.UILabel();
            this.IntervalListMin = new Sunny.UI.UITextBox();
            this.LblIntervalList = new Sunny.UI.UILabel();
            this.uiLabel11 = new Sunny.UI.UILabel();
            this.IntervalListMax = new Sunny.UI.UITextBox();
            this.uiLabel7 = new Sunny.UI.UILabel();
            this.IntervalNextPageMax = new Sunny.UI.UITextBox();
            this.LblSecond2 = new Sunny.UI.UILabel();
            this.IntervalNextPageMin = new Sunny.UI.UITextBox();
            this.LblIntervalNextPage = new Sunny.UI.UILabel();
            this.uiLabel1 = new Sunny.UI.UILabel();
            this.IntervalDetailMax = new Sunny.UI.UITextBox();
            this.LblSecond3 = new Sunny.UI.UILabel();
            this.IntervalDetailMin = new Sunny.UI.UITextBox();
            this.LblIntervalDetail = new Sunny.UI.UILabel();
            this.BtnReset = new Sunny.UI.UISymbolButton();
            this.Password = new Sunny.UI.UITextBox();
            this.LblPassword = new Sunny.UI.UILabel();
            this.Username = new Sunny.UI.UITextBox();
            this.LblUsername = new Sunny.UI.UILabel();
            this.LblLogin = new Sunny.UI.UILabel();
            this.LblInterval = new Sunny.UI.UILabel();
            this.LblOptions = new Sunny.UI.UILabel();
            this.IsSaveOnlyHasPhone = new Sunny.UI.UICheckBox();
            this.FilterPhoneInitialInfo = new Sunny.UI.UILabel();
            this.FilterPhoneInitial = new Sunny.UI.UITextBox();
            this.LblPhoneFormat = new Sunny.UI.UILabel();
            this.LblFilterPhoneInitial = new Sunny.UI.UILabel();
            this.PhoneFormat = new Sunny.UI.UIComboBox();
            this.Tab1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.TabOptions,
                this.TabFilters});
            this.Tab1.Size = new System.Drawing.Size(480, 440);
            this.TabOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.LblLogin,
                this.LblUsername,
                this.Username,
                this.LblPassword,
                this.Password,
                this.LblOptions,
                this.IsSaveOnlyHasPhone,
                this.LblPhoneFormat,
                this.PhoneFormat,
                this.LblFilterPhoneInitial,
                this.FilterPhoneInitial,
                this.FilterPhoneInitialInfo,
                this.LblInterval,
                this.LblIntervalList,
                this.IntervalListMin,
                this.uiLabel11,
                this.IntervalListMax,
                this.LblSecond1,
                this.LblIntervalNextPage,
                this.IntervalNextPageMin,
                this.uiLabel7,
                this.IntervalNextPageMax,
                this.LblSecond2,
                this.LblIntervalDetail,
                this.IntervalDetailMin,
                this.uiLabel1,
                this.IntervalDetailMax,
                this.LblSecond3,
                this.BtnReset});
            this.LblLogin.Location = new System.Drawing.Point(10, 10);
            this.LblUsername.Location = new System.Drawing.Point(20, 40);
            this.Username.Location = new System.Drawing.Point(130, 40);
            this.Username.Size = new System.Drawing.Size(300, 23);
            this.LblPassword.Location = new System.Drawing.Point(20, 70);
            this.Password.Location = new System.Drawing.Point(130, 70);
            this.Password.PasswordChar = '*';
            this.Password.Size = new System.Drawing.Size(300, 23);
            this.LblOptions.Location = new System.Drawing.Point(10, 105);
            this.IsSaveOnlyHasPhone.Location = new System.Drawing.Point(20, 135);
            this.IsSaveOnlyHasPhone.Size = new System.Drawing.Size(410, 23);
            this.IsSaveOnlyHasPhone.CheckedChanged += new System.EventHandler(this.IsSaveOnlyHasPhone_CheckedChanged);
            this.LblPhoneFormat.Location = new System.Drawing.Point(20, 165);
            this.LblPhoneFormat.Text = "Phone format";
            this.PhoneFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PhoneFormat.Items.AddRange(new object[] { "62xxx", "+62xxx", "0xxx" });
            this.PhoneFormat.Location = new System.Drawing.Point(130, 165);
            this.PhoneFormat.SelectedIndexChanged += new System.EventHandler(this.PhoneFormat_SelectedIndexChanged);
            this.LblFilterPhoneInitial.Location = new System.Drawing.Point(20, 195);
            this.LblFilterPhoneInitial.Text = "Phone initial";
            this.FilterPhoneInitial.Location = new System.Drawing.Point(130, 195);
            this.FilterPhoneInitial.Size = new System.Drawing.Size(300, 23);
            this.FilterPhoneInitial.TextChanged += new System.EventHandler(this.FilterPhoneInitial_TextChanged);
            this.FilterPhoneInitialInfo.Location = new System.Drawing.Point(130, 222);
            this.FilterPhoneInitialInfo.Size = new System.Drawing.Size(320, 23);
            this.LblInterval.Location = new System.Drawing.Point(10, 255);
            this.LblIntervalList.Location = new System.Drawing.Point(20, 285);
            this.IntervalListMin.Location = new System.Drawing.Point(130, 285);
            this.IntervalListMin.Size = new System.Drawing.Size(50, 23);
            this.uiLabel11.Location = new System.Drawing.Point(185, 285);
            this.uiLabel11.Size = new System.Drawing.Size(15, 23);
            this.uiLabel11.Text = "-";
            this.IntervalListMax.Location = new System.Drawing.Point(205, 285);
            this.IntervalListMax.Size = new System.Drawing.Size(50, 23);
            this.LblSecond1.Location = new System.Drawing.Point(260, 285);
            this.LblIntervalNextPage.Location = new System.Drawing.Point(20, 315);
            this.IntervalNextPageMin.Location = new System.Drawing.Point(130, 315);
            this.IntervalNextPageMin.Size = new System.Drawing.Size(50, 23);
            this.uiLabel7.Location = new System.Drawing.Point(185, 315);
            this.uiLabel7.Size = new System.Drawing.Size(15, 23);
            this.uiLabel7.Text = "-";
            this.IntervalNextPageMax.Location = new System.Drawing.Point(205, 315);
            this.IntervalNextPageMax.Size = new System.Drawing.Size(50, 23);
            this.LblSecond2.Location = new System.Drawing.Point(260, 315);
            this.LblIntervalDetail.Location = new System.Drawing.Point(20, 345);
            this.IntervalDetailMin.Location = new System.Drawing.Point(130, 345);
            this.IntervalDetailMin.Size = new System.Drawing.Size(50, 23);
            this.uiLabel1.Location = new System.Drawing.Point(185, 345);
            this.uiLabel1.Size = new System.Drawing.Size(15, 23);
            this.uiLabel1.Text = "-";
            this.IntervalDetailMax.Location = new System.Drawing.Point(205, 345);
            this.IntervalDetailMax.Size = new System.Drawing.Size(50, 23);
            this.LblSecond3.Location = new System.Drawing.Point(260, 345);
            this.BtnReset.Location = new System.Drawing.Point(130, 380);
            this.BtnReset.Size = new System.Drawing.Size(150, 27);
            this.BtnReset.Click += new System.EventHandler(this.BtnReset_Click);
            this.TabFilters.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.LblFilterUrls,
                this.FilterUrls});
            this.LblFilterUrls.Location = new System.Drawing.Point(10, 10);
            this.LblFilterUrls.Size = new System.Drawing.Size(440, 23);
            this.FilterUrls.Location = new System.Drawing.Point(10, 40);
            this.FilterUrls.Multiline = true;
            this.FilterUrls.Size = new System.Drawing.Size(450, 360);
            this.ClientSize = new System.Drawing.Size(480, 470);
            this.Controls.Add(this.Tab1);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.Load += new System.EventHandler(this.FrmIndonetworkCoIdSetting_Load);
        }

        /// <summary>
        /// Left null; Dispose checks for this before disposing it.
        /// </summary>
        private IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;



        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel uiLabel11;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel uiLabel7;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;
        #endregion
    }
}
