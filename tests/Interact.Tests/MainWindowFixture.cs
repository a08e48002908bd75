extern alias pbx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.Validation;
using Xunit;
using PbxHost = pbx::PbxServer.Program.Host;

namespace Interact.Tests
{
    /// <summary>
    /// The Pro main window after a logon as alice against the phone-system stand-in, begun behind the licence check (the
    /// stand-in refuses every licence): the compatibility phase runs as the validator runs it, and its result is handled
    /// by the program as the logon worker's (the phone's connection, then the post-logon start-up).
    /// Started once for the tests of the "RpcPort" collection, which run one at a time.
    /// </summary>
    public sealed class MainWindowFixture : IDisposable
    {
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The port in effect before the fixture, put back by Dispose so that code run after the
        /// collection sees it unchanged.
        /// </summary>
        readonly int before = RPCServerRequest.RpcPort;
        public readonly PbxHost Server = PbxHost.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json"));
        public Main Main { get; private set; }
        /// <summary>The main window's bars, panels and parts, top to bottom.</summary>
        public Control[] Parts { get; private set; }

        public MainWindowFixture()
        {
            // Written by the window's thread or the pool thread and polled below: a failure on
            // either ends the wait at once instead of after the timeout.
            Exception failure = null;
            // Set before the window's thread starts, so that the logon reaches the server started
            // above and not the program's own port.
            RPCServerRequest.RpcPort = Server.HttpPort;
            var ui = new Thread(() =>
            {
                try
                {
                    BaseFramework.ReadArguments(new string[0]);
                    Main = new Main();
                    Main.Initialize();
                    Main.LoginInfo.Host = "127.0.0.1";
                    Main.LoginInfo.User = "alice";
                    Main.LoginInfo.Password = "alice-pw";
                    // the logon worker, its result handled by the program's own handler of it
                    var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
                    // The program's own completion handler, bound to Main, so the logon's result
                    // goes through the program's handling and not a copy of it.
                    var completed = (RunWorkerCompletedEventHandler)typeof(BaseFramework).GetMethod("OnWorkerCompleted", Private)
                        .CreateDelegate(typeof(RunWorkerCompletedEventHandler), Main);
                    worker.RunWorkerCompleted += completed;
                    // The program's logon worker is replaced by this one, the worker the
                    // completion below reports as its sender.
                    typeof(BaseFramework).GetProperty("BackgndWorker", Private).SetValue(Main, worker);
                    var validator = (FrameworkValidator)Get(Main, "Validator");
                    validator.LogonInfo = Main.LoginInfo;
                    // The phases run off the window's thread so that thread is free to enter its
                    // message loop. The result comes back through BeginInvoke.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            validator.serverConnectPhase(new ProgressIndicator(CurrentPhase.Logon));
                            var progress = validator.CompatibilityPhase();
                            // No error and not cancelled: the handler sees a finished logon with
                            // the compatibility progress as its result.
                            Main.BeginInvoke(new Action(() => completed(worker, new RunWorkerCompletedEventArgs(progress, null, false))));
                        }
                        catch (Exception e) { failure = e; }
                    });
                    // Blocks for as long as the window is open. The thread is a background one, so
                    // an open window does not keep the test process alive.
                    Application.Run(Main);
                }
                catch (Exception e) { failure = e; }
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment on the thread that owns the window.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // the window, transparent from the start, is made opaque by the post-logon start-up once the phone is connected
            if (!WaitFor(() => failure != null || Main != null && Main.IsHandleCreated && UI(() => Main.Opacity == 1), 90))
                throw new TimeoutException("The main window did not start.");
            if (failure != null) throw new Exception("The main window did not start.", failure);
            // Single throws unless the window holds exactly one FlowLayoutPanel directly.
            Parts = UI(() => Main.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().ToArray());
            // a first start asks about the usage statistics: answered with OK, as a user answers it, so that every test
            // begins at the main window (the notice's form is the one the prompts of the tests show)
            var config = (Fensatix.Interact.Data.Configuration)Get(Main, "config");
            // Neither a visible notice nor a recorded answer within 60 s means the prompt was
            // answered on an earlier start, and nothing is clicked.
            if (WaitFor(() => UI(() => Application.OpenForms.OfType<MessageForm>().Any(f => f.Visible) || config.CustomerExperienceImprovementNotificationDone), 60))
                UI(() =>
                {
                    // Copied first, because clicking closes the form and changes OpenForms during
                    // the loop.
                    foreach (var notice in Application.OpenForms.OfType<MessageForm>().Where(f => f.Visible).ToList())
                        ((Button)Get(notice, "cancelbtn")).PerformClick();
                });
            // the notice's own loop has ended once its answer is recorded: a prompt shown before would find its form taken
            WaitFor(() => UI(() => config.CustomerExperienceImprovementNotificationDone), 10);
        }

        /// <summary>The part of the main window of type T.</summary>
        public T Part<T>() where T : Control => Parts.OfType<T>().Single();

        /// <summary>Runs f on the main window's thread, as a user's click runs.</summary>
        public T UI<T>(Func<T> f) => (T)Main.Invoke(f);
        /// <summary>
        /// Invoke blocks until the action ends and rethrows its exception on the caller's thread.
        /// </summary>
        public void UI(Action a) => Main.Invoke(a);

        /// <summary>Every control under c, depth first.</summary>
        public static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

        /// <summary>A field or property of o or of its bases, public or not.</summary>
        public static object Get(object o, string name)
        {
            // Bases are walked because a private member of a base type is not found through the
            // derived type.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                // A field wins over a property of the same name on the same type.
                var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance); if (f != null) return f.GetValue(o);
                var p = t.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance); if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(name);
        }

        /// <summary>Waits up to the given seconds for a state the phone or the server reaches on its own thread (a list
        /// that thread changes while the condition reads it is read again).</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            // Only the "Collection was modified" error counts as not yet reached. Any other
            // exception propagates out of WaitFor.
            Func<bool> reached = () =>
            {
                try { return condition(); }
                catch (InvalidOperationException e) when (e.Message.StartsWith("Collection was modified")) { return false; }
            };
            // Polls every 100 ms: 10 seconds give up to 100 polls. With 0 seconds, only the check
            // below runs.
            for (int i = 0; i < seconds * 10 && !reached(); i++) Thread.Sleep(100);
            // Checked once more, so the result is the state at the end of the wait.
            return reached();
        }

        public void Dispose()
        {
            // The port is restored before the server goes away.
            RPCServerRequest.RpcPort = before;
            Server.Dispose();
        }
    }

    /// <summary>
    /// The name must match the tests' [Collection("RpcPort")]. One fixture serves them all, and
    /// they do not run in parallel.
    /// </summary>
    [CollectionDefinition("RpcPort")]
    public class RpcPortCollection : ICollectionFixture<MainWindowFixture> { }
}
