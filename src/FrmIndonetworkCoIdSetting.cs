using Mapster;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.ComponentModel;
using System.Linq;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {

        AppSession Session;
        bool SdhInit = false;

        public FrmIndonetworkCoIdSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;

            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmIndonetworkCoIdSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Config);
            SdhInit = true;

            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            var defCfg = new AppSettings();
            SetCfg(defCfg);

        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var step = 0;
            try
            {
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                step = 2;

                if (IntervalListMin.Text == "") IntervalListMin.Text = $"{Session.Config.Debug_IntervalListMin}";
                if (IntervalListMax.Text == "") IntervalListMax.Text = $"{Session.Config.Debug_IntervalListMax}";
                if (IntervalNextPageMin.Text == "") IntervalNextPageMin.Text = $"{Session.Config.Debug_IntervalNextPageMin}";
                if (IntervalNextPageMax.Text == "") IntervalNextPageMax.Text = $"{Session.Config.Debug_IntervalNextPageMax}";
                if (IntervalDetailMin.Text == "") IntervalDetailMin.Text = $"{Session.Config.Debug_IntervalDetailMin}";
                if (IntervalDetailMax.Text == "") IntervalDetailMax.Text = $"{Session.Config.Debug_IntervalDetailMax}";

                // remove comma at the end of FilterUrls
                if (FilterUrls.Text.Right(1) == ",") FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);

                step = 3;
                Session.Config.Username = Username.Text;
                Session.Config.Password = Password.Text.EncryptRSA("");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;

                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);

                Session.Config.FilterUrls = FilterUrls.Text;

                Session.LastUpdate = DateTime.Now;
            }
            catch (Exception exc)
            {
                App.Debug($"SetAppCfgVarsFromForm: step[{step}], error [{exc.Message}]");
            }


        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;

            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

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
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("+", "");
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    var format = PhoneFormat.Text;
                    var finalFormat = format.GetBetween("{", "}");

                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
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
            FilterPhoneInitialInfo.Text = note + " " + CT.Current.PhoneInitial;
        }

        #region Development Gen

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
