using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using AlnoRel;
using AlnoRel.Helpers;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateHub.Tests
{
    /// <summary>
    /// Starts the program through Program.Main on its own STA thread, as a launch does, and drives
    /// its screens on the UI thread. Devices are plugged in through the device tool stand-in's file.
    /// </summary>
    internal sealed class AppDriver : IDisposable
    {
        public static readonly string Library = Constants.FirmwareLocation.Replace('\\', '/');
        static AppDriver()
        {
            // Offline mode is kept across launches; every test run starts without it.
            OfflineModeHandler.DisableOfflineMode();
        }

        public static readonly string RepositoryRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(AppDriver).Assembly.Location), "..", "..", "..", ".."));
        private readonly Thread _thread;

        private AppDriver(string[] args)
        {
            HostingWindow.Instance = null;
            _thread = new Thread(() =>
            {
                // Mono's Windows Forms synchronization context posts through one control, made on
                // the first thread that used it; a launch in a new process would make it anew.
                RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
                var invokeControl = new Control();
                invokeControl.CreateControl();
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invokeControl);
                RunMain(args);
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        /// <summary>Program.Main, the program's entry point.</summary>
        public static void RunMain(string[] args) => typeof(MainFlow).Assembly.GetType("AlnoRel.Program")
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });

        public static AppDriver Start(params string[] args)
        {
            var app = new AppDriver(args);
            // Mono runs invoked calls while it still shows the window, so tests wait for Shown.
            var shown = typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance);
            WaitUntil(() => HostingWindow.Instance != null && HostingWindow.Instance.IsHandleCreated && app.Ui(() => (bool)shown.GetValue(HostingWindow.Instance)), "the main window");
            return app;
        }

        /// <summary>Starts with the device plugged in and waits for its firmware screen.</summary>
        public static AppDriver StartWith(SimulatedDevice device)
        {
            Plug(device);
            var app = Start();
            app.WaitForTop<AlnoRel.UserControls.FirmwareUpdate>();
            return app;
        }

        public HostingWindow Window => HostingWindow.Instance;

        public bool Ended => !_thread.IsAlive;

        public T Ui<T>(Func<T> action) => (T)Window.Invoke(action);

        public void Ui(Action action) => Window.Invoke(action);

        /// <summary>The screen on top of the hosting panel, found as MainFlow finds it.</summary>
        public Control Top => Ui(() => Window.hostingPanel.Controls.Cast<Control>().OrderBy(c => c.Top)
            .FirstOrDefault(c => Window.hostingPanel.ClientRectangle.IntersectsWith(c.Bounds)));

        public T Screen<T>() where T : Control => Ui(() => Window.hostingPanel.Controls.OfType<T>().FirstOrDefault());

        public void WaitForTop<T>(int seconds = 20) where T : Control => WaitUntil(() => Top is T, typeof(T).Name + " on top", seconds);

        public static T Part<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

        public void Click(object owner, string button) => Ui(() => Part<Button>(owner, button).PerformClick());

        public bool Shows(object owner, string control) => Ui(() => Part<Control>(owner, control).Visible);

        public string Text(object owner, string control) => Ui(() => Part<Control>(owner, control).Text);

        /// <summary>From the firmware screen through the release notes to the install button.</summary>
        public AlnoRel.UserControls.UpdateInfo OpenReleaseNotes(int seconds = 20)
        {
            var firmware = Screen<AlnoRel.UserControls.FirmwareUpdate>();
            WaitUntil(() => Shows(firmware, "continueInstallationButton"), "the update offer");
            Click(firmware, "continueInstallationButton");
            WaitForTop<AlnoRel.UserControls.UpdateInfo>();
            var notes = Screen<AlnoRel.UserControls.UpdateInfo>();
            WaitUntil(() => Shows(notes, "instalationButton"), "the install button", seconds);
            return notes;
        }

        /// <summary>Goes on from the firmware screen to the update screen.</summary>
        public AlnoRel.UserControls.UpdateProcess Install(int seconds = 20)
        {
            Click(OpenReleaseNotes(seconds), "instalationButton");
            WaitForTop<AlnoRel.UserControls.UpdateProcess>();
            return Screen<AlnoRel.UserControls.UpdateProcess>();
        }

        /// <summary>The error dialog, while it is open.</summary>
        public CustomMessageBox Dialog => Ui(() => Application.OpenForms.OfType<CustomMessageBox>().FirstOrDefault(f => f.Visible));

        public void CloseDialog()
        {
            WaitUntil(() => Dialog != null, "the error dialog");
            Ui(() => Dialog.restartButton.PerformClick());
        }

        public static void WaitUntil(Func<bool> condition, string what, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("waited " + seconds + " s for " + what);
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>Writes the stand-in's device file: what is plugged in from now on.</summary>
        public static void Plug(params SimulatedDevice[] devices) =>
            File.WriteAllText(Path.Combine(Library, "devices.json"), JsonConvert.SerializeObject(devices));

        public static SimulatedDevice[] Plugged() =>
            JsonConvert.DeserializeObject<SimulatedDevice[]>(File.ReadAllText(Path.Combine(Library, "devices.json")));

        /// <summary>
        /// Sets or removes an app setting as an edited config file would. Mono reads the file once,
        /// so the setting goes into the configuration it holds.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(system);
            config.AppSettings.Settings.Remove(key);
            if (value != null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
        }

        public void Dispose()
        {
            // Error dialogs that keep coming back are closed until the window can close.
            for (var attempt = 0; attempt < 20 && !Ended; attempt++)
            {
                try
                {
                    Ui(() => Application.OpenForms.OfType<CustomMessageBox>().ToList().ForEach(dialog => dialog.Close()));
                    Thread.Sleep(200);
                    Ui(() => Window.Close());
                }
                catch (Exception e) when (e is InvalidOperationException || e is ObjectDisposedException)
                {
                }
                _thread.Join(TimeSpan.FromSeconds(1));
            }
            var timer = (System.Timers.Timer)typeof(MainFlow).GetField("_timerCheckDevice", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            timer?.Stop();
            timer?.Dispose();
            Thread.Sleep(300);
            CultureInfo.DefaultThreadCurrentCulture = null;
            CultureInfo.DefaultThreadCurrentUICulture = null;
            UpdateStorage.DevicesUpdates = null;
            Device.Inst.SetDevice(null);
            Plug();
        }
    }

    /// <summary>An entry of the device tool stand-in's device file.</summary>
    public class SimulatedDevice
    {
        public string Name { get; set; }
        public int Pid { get; set; }
        public int DfuPid { get; set; }
        public string Version { get; set; }
        public string Version1 { get; set; } = "";
        public string Mode { get; set; } = "normal";

        public static SimulatedDevice Amiron(string version = "1.0.56") => new SimulatedDevice { Name = "Amiron wireless", Pid = 8, DfuPid = 7, Version = version };
        public static SimulatedDevice Xelento(string version) => new SimulatedDevice { Name = "Xelento wireless", Pid = 10, DfuPid = 9, Version = version };
        public static SimulatedDevice Phonum() => new SimulatedDevice { Name = "Phonum", Pid = 15, DfuPid = 16, Version = "2.0.0", Version1 = "1.0.0" };
        public static SimulatedDevice Space() => new SimulatedDevice { Name = "SPACE", Pid = 42, DfuPid = 42, Version = "0.2.7" };
        public static SimulatedDevice Mmx200() => new SimulatedDevice { Name = "MMX 200", Pid = 45, DfuPid = 45, Version = "1.1.0", Version1 = "2.0.0" };
    }
}
