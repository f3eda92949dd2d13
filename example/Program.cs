/*
 * Builds a session with default settings, shows the settings form as a modal dialog, then prints
 * the dialog result and the session's config as indented JSON.
 */
using Newtonsoft.Json;
using System;

namespace Obsalin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var session = new AppSession("indonetwork", "indonetwork.co.id", new AppSettings());
            var result = new FrmIndonetworkCoIdSetting(session).ShowDialog();

            Console.WriteLine(result);
            Console.WriteLine(JsonConvert.SerializeObject(session.Config, Formatting.Indented));
        }
    }
}
