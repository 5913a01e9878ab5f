using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SquawkBox;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SquawkBox.Tests
{
    /// Starts SquawkForm as Program.Main does, in a temporary working folder, and drives it
    static class Harness
    {
        /// The working folder of the whole run: the program's finalizers write offline pages
        /// into it at exit, after the runner has changed the current directory
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "squawkbox-test-" + Guid.NewGuid().ToString("N"));

        /// The program's start folder, holding its data files and options file
        public static readonly string StartupPath = Application.StartupPath;

        public static readonly string OptionsFile = Path.Combine(StartupPath, "SquawkboxOptions.dat");

        static Harness()
        {
            Directory.CreateDirectory(Folder);
            AppDomain.CurrentDomain.ProcessExit += delegate { Directory.SetCurrentDirectory(Folder); };
        }

        static System.Windows.Forms.Timer iMessageWatch;

        /// A message box that no test step closes within five seconds is written out and closed,
        /// so that the test fails instead of waiting for ever
        static void WatchForMessageBoxes()
        {
            if (iMessageWatch != null) return;
            Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();
            iMessageWatch = new System.Windows.Forms.Timer { Interval = 500 };
            iMessageWatch.Tick += delegate
            {
                foreach (Form box in MessageBoxes())
                {
                    if (!seen.ContainsKey(box)) seen[box] = DateTime.Now;
                    else if (DateTime.Now - seen[box] > TimeSpan.FromSeconds(5))
                    {
                        Console.WriteLine("Unexpected message box: " + Field<string>(box, "msgbox_text"));
                        box.Close();
                    }
                }
            };
            iMessageWatch.Start();
        }

        /// The message boxes showing now
        public static Form[] MessageBoxes()
        {
            return Application.OpenForms.OfType<Form>().Where(f => IsMessageBox(f) && f.Visible).ToArray();
        }

        static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// Runs act on the next message box once it shows, then closes it
        public static void WhenMessageBoxShown(Action<Form> act)
        {
            WhenShown<Form>(act, IsMessageBox);
        }

        /// Answers the next message box's question Yes
        public static void AnswerYes()
        {
            WhenMessageBoxShown(box => box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick());
        }

        /// A new SquawkForm with default options, or with those saved by an earlier one; it works
        /// in the temporary folder, or in its start folder as the README's start command has it
        public static SquawkForm Start(bool keepOptions = false, bool inStartupPath = false)
        {
            WatchForMessageBoxes();
            if (!keepOptions)
            {
                File.Delete(OptionsFile);
            }
            // The start folder's data folders, as the program finds them beside it
            foreach (string file in Directory.GetFiles(StartupPath, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(StartupPath.Length + 1);
                if (relative.StartsWith("GoogleEarth") || relative.StartsWith("NavAids"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, relative)));
                    File.Copy(file, Path.Combine(Folder, relative), true);
                }
            }
            Directory.SetCurrentDirectory(inStartupPath ? StartupPath : Folder);
            SquawkForm form = new SquawkForm();
            // There is no network here: tests that look up on the Internet turn this on again
            form.AllowInternetAccess = false;
            // A test ends as the program does when it exits: the form's closing releases the
            // sockets and the database, also when the test never showed or closed the form
            form.Disposed += delegate
            {
                if (Field<object>(form, "iSQLNavData") != null)
                {
                    Call(form, "OnFormClosed", form, new FormClosedEventArgs(CloseReason.ApplicationExitCall));
                }
                // The program's finalizers write offline pages: let them run now, in the test's
                // own working folder, rather than while the process shuts down
                GC.Collect();
                GC.WaitForPendingFinalizers();
            };
            return form;
        }

        /// Closes a connected form's sockets and database as its closing does, and lets any
        /// message already received finish while the form still has its window
        public static void Stop(SquawkForm form)
        {
            Call(form, "OnFormClosed", form, new FormClosedEventArgs(CloseReason.ApplicationExitCall));
            DateTime end = DateTime.Now.AddMilliseconds(500);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// Pumps the message loop until the condition holds
        public static void PumpUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)FieldInfo(owner, name).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            FieldInfo(owner, name).SetValue(owner, value);
        }

        static FieldInfo FieldInfo(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field;
            }
            throw new ArgumentException(name);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                        .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(owner, args);
        }

        public static string Marquee(SquawkForm form)
        {
            return Field<MarqueeLabel>(form, "iMarqueeLabel").DisplayText;
        }

        /// Feeds one BaseStation message to the form as the socket does
        public static void Feed(SquawkForm form, params string[] messages)
        {
            foreach (string message in messages)
            {
                form.SetText(message + "\r\n");
            }
        }

        public static string Msg(int type, string modeS, string callSign = "", string altitude = "", string latitude = "", string longitude = "", string squawk = "")
        {
            return "MSG," + type + ",111,11111," + modeS + ",111111,2026/12/13,12:00:00.000,2026/12/13,12:00:00.000," +
                   callSign + "," + altitude + ",420,90," + latitude + "," + longitude + ",64," + squawk + ",0,0,0,0";
        }

        /// Runs act on the first open form of type T once it shows, then closes it, while a
        /// modal loop runs
        public static void WhenShown<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (dialog == null) return;
                timer.Stop();
                try
                {
                    act(dialog);
                }
                finally
                {
                    if (!dialog.IsDisposed && dialog.Visible) dialog.Close();
                }
            };
            timer.Start();
        }

        /// Clicks a dialog's button, found by its field name
        public static void Click(Form dialog, string buttonField)
        {
            Field<Button>(dialog, buttonField).PerformClick();
        }

        #region The system menu's delivery: WM_SYSCOMMAND posted to the window through X
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, long[] ev);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        /// Posts WM_SYSCOMMAND with a menu item's id to the form, as the system menu does
        public static void SendSysCommand(Form form, int id)
        {
            IntPtr display = XOpenDisplay(null);
            long[] ev = new long[24];
            ev[0] = 33;                 // ClientMessage
            ev[4] = form.Handle.ToInt64();
            ev[5] = XInternAtom(display, "_SWF_PostMessageAtom", false).ToInt64();
            ev[6] = 32;
            ev[7] = form.Handle.ToInt64();
            ev[8] = 0x112;
            ev[9] = id;
            XSendEvent(display, form.Handle, false, IntPtr.Zero, ev);
            XFlush(display);
            XCloseDisplay(display);
        }
        #endregion
    }

    /// A host program's feed on port 30003: sends its lines to each client that connects
    sealed class FeedListener : IDisposable
    {
        readonly TcpListener iListener;
        readonly List<TcpClient> iClients = new List<TcpClient>();

        public FeedListener(string address, params string[] lines)
        {
            iListener = new TcpListener(IPAddress.Parse(address), 30003);
            iListener.Start();
            iListener.BeginAcceptTcpClient(OnAccept, lines);
        }

        void OnAccept(IAsyncResult result)
        {
            try
            {
                TcpClient client = iListener.EndAcceptTcpClient(result);
                lock (iClients) iClients.Add(client);
                byte[] bytes = Encoding.ASCII.GetBytes(string.Join("", ((string[])result.AsyncState).Select(l => l + "\r\n")));
                client.GetStream().Write(bytes, 0, bytes.Length);
                iListener.BeginAcceptTcpClient(OnAccept, result.AsyncState);
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        public void Dispose()
        {
            iListener.Stop();
            lock (iClients) iClients.ForEach(c => c.Close());
        }
    }
}
