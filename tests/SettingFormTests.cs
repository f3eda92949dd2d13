/*
 * xUnit tests that drive FrmIndonetworkCoIdSetting directly. Each test opens the form on a session
 * with preset settings and reaches private controls by field name through reflection. It then
 * edits text, selections or check states and checks both the shown values and the session's
 * Config. ClickOK presses OK while a timer closes any box that opens and records its caption along
 * with console output, so validation failures show up as text.
 */
using Obsalin.Shared;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class SettingFormTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so every test starts from these
        /// settings. The password is stored encrypted under the default key container, and the form
        /// must show it decrypted.
        /// </summary>
        readonly AppSession Session = new AppSession("indonetwork", "indonetwork.co.id", new AppSettings
        {
            Username = "budi",
            Password = "rahasia".EncryptRSA(""),
            PhoneFormat = "+62xxx",
            FilterPhoneInitial = "+628, +08",
            IsSaveOnlyHasPhone = true,
            IntervalListMin = 2,
            IntervalDetailMax = 7,
            FilterUrls = "spam.com"
        });

        FrmIndonetworkCoIdSetting Open()
        {
            // Show is used instead of ShowDialog so the test keeps running. The form stays open
            // until its using block disposes it.
            var form = new FrmIndonetworkCoIdSetting(Session);
            form.Show();
            return form;
        }

        static T Get<T>(Form form, string name)
        {
            // GetField returns null for a wrong name, which makes GetValue throw here. Non-public
            // fields of base classes are found too, such as btnOK, which is protected in
            // UIEditForm.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static string Text(Form form, string name)
        {
            return Get<Control>(form, name).Text;
        }

        static void Type(Form form, string name, string text)
        {
            Get<Control>(form, name).Text = text;
        }

        /// <summary>
        /// Builds the expected hint text, e.g. Note("628+ or 08+") gives "628+ or 08+ (phone
        /// numbers that are kept)".
        /// </summary>
        static string Note(string prefixes)
        {
            return prefixes + " " + CT.Current.PhoneInitial;
        }

        [Fact]
        public void OpenShowsCaptionsAndSettings()
        {
            using (var form = Open())
            {
                Assert.Contains(form, App.TranslateForms);
                Assert.Equal(CT.Current.Options, form.Text);
                Assert.Equal(CT.Current.Login, Text(form, "LblLogin"));
                Assert.Equal("budi", Text(form, "Username"));
                Assert.Equal("rahasia", Text(form, "Password"));
                Assert.Equal("+62xxx", Text(form, "PhoneFormat"));
                // Leading plus signs are dropped for display, so "+628, +08" shows as "628, 08".
                // The hint then adds "+" to each prefix and joins them with "or".
                Assert.Equal("628, 08", Text(form, "FilterPhoneInitial"));
                Assert.Equal(Note("628+ or 08+"), Text(form, "FilterPhoneInitialInfo"));
                Assert.True(Get<CheckBox>(form, "IsSaveOnlyHasPhone").Checked);
                Assert.Equal("2", Text(form, "IntervalListMin"));
                Assert.Equal("7", Text(form, "IntervalDetailMax"));
                Assert.Equal("spam.com", Text(form, "FilterUrls"));
            }
        }

        [Fact]
        public void PhoneFormatAndInitialUpdateConfigAndNote()
        {
            using (var form = Open())
            {
                // Index 2 must map to the 0xxx format. Both edits reach Config at once, without
                // pressing OK.
                Get<ComboBox>(form, "PhoneFormat").SelectedIndex = 2;
                Type(form, "FilterPhoneInitial", "+62, 08, 021");

                Assert.Equal("0xxx", Session.Config.PhoneFormat);
                // Only the leading + of each prefix is removed, so "+62, 08, 021" is stored as
                // "62, 08, 021".
                Assert.Equal("62, 08, 021", Session.Config.FilterPhoneInitial);
                Assert.Equal(Note("62+ or 08+ or 021+"), Text(form, "FilterPhoneInitialInfo"));
            }
        }

        [Fact]
        public void SaveOnlyHasPhoneUpdatesConfig()
        {
            using (var form = Open())
            {
                Get<CheckBox>(form, "IsSaveOnlyHasPhone").Checked = false;

                Assert.False(Session.Config.IsSaveOnlyHasPhone);
            }
        }

        [Fact]
        public void ResetShowsDefaults()
        {
            using (var form = Open())
            {
                // Reset only refills the controls with defaults; this test does not look at
                // Config.
                Get<Button>(form, "BtnReset").PerformClick();

                Assert.Equal("", Text(form, "Username"));
                Assert.Equal("", Text(form, "Password"));
                Assert.Equal("62xxx", Text(form, "PhoneFormat"));
                Assert.Equal("628xxx", Text(form, "FilterPhoneInitial"));
                Assert.False(Get<CheckBox>(form, "IsSaveOnlyHasPhone").Checked);
                Assert.Equal("1", Text(form, "IntervalListMin"));
                Assert.Equal("5", Text(form, "IntervalDetailMax"));
                Assert.Equal("", Text(form, "FilterUrls"));
            }
        }

        /// <summary>
        /// Returns the console output plus a "[box caption]" marker for each other form that the
        /// timer closes. An empty string means no box opened and nothing was written.
        /// </summary>
        string ClickOK(Form form)
        {
            // Console output is redirected here, and the finally block restores it even if the
            // click throws.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // PerformClick runs synchronously, so a modal box would block the test. The WinForms
            // timer still ticks inside that box's message loop and closes it.
            var timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += (s, e) =>
            {
                // The newest entry in Application.OpenForms is taken as the box; if it is the
                // settings form itself, nothing modal is open yet.
                var box = Application.OpenForms[Application.OpenForms.Count - 1];
                if (box == form) return;
                output.Write($"[box {box.Text}]");
                box.Close();
            };
            try
            {
                Get<Button>(form, "btnOK").PerformClick();
            }
            finally
            {
                timer.Dispose();
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void OKSavesFields()
        {
            Session.LastUpdate = DateTime.MinValue;
            using (var form = Open())
            {
                Type(form, "Username", "siti");
                Type(form, "Password", "kunci");
                // An empty interval must keep the old value of 2 rather than fail validation.
                Type(form, "IntervalListMin", "");
                Type(form, "IntervalDetailMax", "9");
                // The trailing comma must be dropped on save, giving "spam.com,ads.com".
                Type(form, "FilterUrls", "spam.com,ads.com,");

                Assert.Equal("", ClickOK(form));
            }

            Assert.Equal("siti", Session.Config.Username);
            // Config holds the password encrypted; reopening the form below must show it decrypted
            // again.
            Assert.NotEqual("kunci", Session.Config.Password);
            Assert.Equal(2, Session.Config.IntervalListMin);
            Assert.Equal(9, Session.Config.IntervalDetailMax);
            Assert.Equal("spam.com,ads.com", Session.Config.FilterUrls);
            Assert.True(Session.LastUpdate > DateTime.MinValue);
            using (var form = Open())
                Assert.Equal("kunci", Text(form, "Password"));
        }

        [Fact]
        public void OKWithIntervalNotANumberShowsErrorAndKeepsSettings()
        {
            using (var form = Open())
            {
                Type(form, "Username", "siti");
                Type(form, "IntervalListMin", "9");
                // A non-numeric maximum makes OK fail. That failure is marked by "step[3]" in the
                // output and by a box titled with the Options caption.
                Type(form, "IntervalDetailMax", "abc");

                var output = ClickOK(form);
                Assert.Contains("step[3]", output);
                Assert.Contains($"[box {CT.Current.Options}]", output);
                // DialogResult None keeps the form open. None of the typed edits reach Config,
                // which the asserts below confirm against the preset values.
                Assert.Equal(DialogResult.None, form.DialogResult);
            }

            Assert.Equal("budi", Session.Config.Username);
            Assert.Equal(2, Session.Config.IntervalListMin);
            Assert.Equal(7, Session.Config.IntervalDetailMax);
        }

        [Fact]
        public void OKWithEmptyBlockedUrlsSavesEmpty()
        {
            using (var form = Open())
            {
                // Clearing the blocked URLs is valid input: OK shows no box and saves an empty
                // string.
                Type(form, "FilterUrls", "");

                Assert.Equal("", ClickOK(form));
            }

            Assert.Equal("", Session.Config.FilterUrls);
        }
    }
}
