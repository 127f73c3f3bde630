using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Simple_NFC_Demo.Tests
{
    /// <summary>
    /// Opens Form1 as Program does, reads its controls and waits while pumping its messages
    /// </summary>
    static class Window
    {
        /// <summary>
        /// Runs Test on a shown Form1 and closes the form after it
        /// </summary>
        public static void Run(Action<Form1> Test)
        {
            Form1 form = new Form1();
            form.Show();
            try { Test(form); }
            finally { form.Close(); }
        }

        public static void ChangeMessage(Form form, int Prefix, string Text)
        {
            Find<ComboBox>(form, "cbURIType").SelectedIndex = Prefix;
            Find<TextBox>(form, "txtURIString").Text = Text;
            Find<Button>(form, "btnChangeMessage").PerformClick();
        }

        public static T Find<T>(Form form, string Name) where T : Control
        {
            return (T)form.Controls.Find(Name, true)[0];
        }

        public static string[] Log(Form form)
        {
            return Find<ListBox>(form, "lbLogger").Items.Cast<object>().Select(Item => Item.ToString()).ToArray();
        }

        public static bool WaitFor(Func<bool> Condition, int Seconds = 120)
        {
            DateTime until = DateTime.Now.AddSeconds(Seconds);
            while (!Condition())
            {
                if (DateTime.Now > until) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }

    /// <summary>
    /// The reader stand-in, stubs/twn4.py, plugged in to the run folder that MONO_REGISTRY_PATH names
    /// </summary>
    class Reader : IDisposable
    {
        static readonly string Folder = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        readonly List<string> Output = new List<string>();
        readonly Process StandIn;

        static readonly string Script = FindScript();

        static string FindScript()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "twn4.py"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // The program opens its COM port in the working directory, where the stand-in links it.
            Environment.CurrentDirectory = Folder;
            return Path.Combine(dir, "stubs", "twn4.py");
        }

        public Reader(string Arguments)
        {
            StandIn = Process.Start(new ProcessStartInfo("python3", Script + " " + Folder + " " + Arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            StandIn.OutputDataReceived += (sender, e) => { lock (Output) if (e.Data != null) Output.Add(e.Data); };
            StandIn.BeginOutputReadLine();
            Assert.True(Window.WaitFor(() => Printed("TWN4 plugged in") != null));
        }

        /// <returns>the first line printed that starts with Text, or null</returns>
        public string Printed(string Text)
        {
            lock (Output) return Output.FirstOrDefault(Line => Line.StartsWith(Text));
        }

        public void Dispose()
        {
            Process.Start(new ProcessStartInfo("kill", StandIn.Id.ToString()) { UseShellExecute = false }).WaitForExit();
            StandIn.WaitForExit();
        }
    }
}
