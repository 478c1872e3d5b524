using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WLMMigrator;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WLMMigrator.Tests
{
    // Drives the real MainWindow as a user would; closes every message box it raises and keeps its text.
    internal sealed class Wizard : IDisposable
    {
        public readonly MainWindow Window;
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();

        public Wizard()
        {
            Window = new MainWindow();
            Window.Show();
            closer.Interval = 100;
            closer.Tick += delegate { CloseDialogs(); };
            closer.Start();
            Pump(100);
        }

        private void CloseDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == Window)
                    continue;
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                // a box that a worker thread shows is closed on that thread
                MethodInvoker close = delegate { form.DialogResult = Answer; form.Close(); };
                if (form.InvokeRequired)
                    form.BeginInvoke(close);
                else
                    close();
            }
        }

        public T Get<T>(string name)
        {
            return (T)Field(name).GetValue(Window);
        }

        public void Set(string name, object value)
        {
            Field(name).SetValue(Window, value);
        }

        private static FieldInfo Field(string name)
        {
            return typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        public void Next()
        {
            Get<Button>("btn_Next").PerformClick();
            Pump(50);
        }

        public int Page
        {
            get { return Get<int>("curWizardPage"); }
        }

        // Lets the window's message loop run until the condition holds or the time is over.
        public bool Until(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Pump(20);
            }
            return true;
        }

        public static void Pump(int milliseconds)
        {
            Application.DoEvents();
            Thread.Sleep(milliseconds);
            Application.DoEvents();
        }

        public void Dispose()
        {
            closer.Stop();
            Window.Dispose();
        }
    }
}
