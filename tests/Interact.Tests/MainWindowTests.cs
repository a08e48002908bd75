extern alias pbx;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Xunit;
using PbxHost = pbx::PbxServer.Program.Host;

namespace Interact.Tests
{
    /// <summary>The Pro main window after a logon, begun behind the licence check (the stand-in refuses every licence).</summary>
    [Collection("RpcPort")]
    public class MainWindowTests
    {
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static int CallEntries(Control bar) =>
            bar.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<FrameworkCallDisplayMgr>().Single().Controls.Count;

        [Fact]
        public void ThePhoneConnectsAndTheMainWindowShowsItsBarsWithIt()
        {
            Main main = null;
            Control[] parts = null;
            int shown = 0;
            bool dialled = false;
            int calls = 0;
            Exception failure = null;
            var started = new ManualResetEvent(false);
            int before = RPCServerRequest.RpcPort;
            using (var server = PbxHost.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json")))
            {
                RPCServerRequest.RpcPort = server.HttpPort;
                var ui = new Thread(() =>
                {
                    try
                    {
                        BaseFramework.ReadArguments(new string[0]);
                        main = new Main();
                        main.Initialize();
                        main.LoginInfo.Host = "127.0.0.1";
                        main.LoginInfo.User = "alice";
                        main.LoginInfo.Password = "alice-pw";
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            // the worker's phases after the licence check: server connection, then the phone
                            FensatixServerImpl.Instance.Initialize(main.LoginInfo);
                            typeof(BaseFramework).GetMethod("BackgroundWorkerDoWork", Private).Invoke(main,
                                new object[] { new BackgroundWorker { WorkerSupportsCancellation = true }, new DoWorkEventArgs(null) });
                            main.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    typeof(BaseFramework).GetMethod("RunPostLogonStartup", Private).Invoke(main, null);
                                    parts = main.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().ToArray();
                                }
                                catch (Exception e) { failure = e; }
                                started.Set();
                            }));
                        });
                        Application.Run(main);
                    }
                    catch (Exception e) { failure = e; started.Set(); }
                }) { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(started.WaitOne(TimeSpan.FromSeconds(60)));

                // a presence set through the server comes back as the phone's state
                Assert.True(main.Phone.SetPresenceState(1));
                for (int i = 0; i < 50 && main.Phone.CurrentPresence != 1; i++) Thread.Sleep(100);
                Assert.Equal(1, main.Phone.CurrentPresence);

                // dialling seizes a line and sends the digits on it: a call to the number dialled
                var rang = new ManualResetEvent(false);
                main.Phone.NewCall += (sender, call) => rang.Set();
                main.Phone.Dial("5551234");
                Assert.True(rang.WaitOne(TimeSpan.FromSeconds(10)));
                Thread.Sleep(500);
                dialled = main.Phone.Calls.Values.Any(c => c.CIDNum == "5551234");

                // a call from outside rings the user's phone: the phone announces it and the current calls bar shows its calls
                rang.Reset();
                server.Ring("5551000", "alice");
                Assert.True(rang.WaitOne(TimeSpan.FromSeconds(10)));
                Thread.Sleep(500);
                shown = (int)main.Invoke(new Func<int>(() => CallEntries(parts.OfType<CurrentCallsBar>().Single())));
                calls = main.Phone.Calls.Count;
                RPCServerRequest.RpcPort = before;
            }

            Assert.Null(failure);
            Assert.NotNull(main.Phone);
            Assert.Same(main.Phone, main.DialpadBar.Phone);
            Assert.Contains(parts, p => p is CurrentCallsBar && ((CurrentCallsBar)p).Phone == main.Phone);
            Assert.Contains(parts, p => p is MessagesBar);
            Assert.Contains(parts, p => p is ContactsDisplayMgr && ((ContactsDisplayMgr)p).ContactMgr == main.ContactsManager);
            Assert.Contains(QueueManager.Instance.VisibleQueues, q => q.DisplayName.StartsWith("Sales"));
            Assert.True(calls > 0);
            Assert.InRange(shown, 1, calls);
            Assert.True(dialled);
        }
    }
}
