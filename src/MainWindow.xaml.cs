/*
 * Finds plugin classes in the dlls of a Plugins folder beside the program, shows each in a
 * PluginItem row and hosts it through IQuickAccess. Each plugin gets a number that keys the
 * plugins dictionary, and it passes that number back to change its own row: the controller and
 * custom slots, description, error text and loading icon. Loading starts once the window handle
 * exists. From then on every window message goes to each plugin, and WM_SHOW_QUICKACCESS also
 * brings the window forward. On close, each plugin still in the dictionary is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using TsDotNetLib;

namespace QuickAccess
{
    #region MainWindow class

    /// <summary>
    /// The main window: loads the plugins and is their host.
    /// </summary>
    public partial class MainWindow : Window, IQuickAccess
    {
        #region Constants

        /// <summary>
        /// The message that a second start of the program sends to bring this window forward.
        /// </summary>
        internal const int WM_SHOW_QUICKACCESS = 32769;

        #endregion

        #region Member variables

        /// <summary>
        /// Holds only plugins whose Initialize returned 0. The ID-taking methods below index it
        /// directly, so an ID that was never handed out, or was removed, throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, PluginItem> plugins = new Dictionary<int, PluginItem>();
        /// <summary>
        /// Plugins share this one log in the temp folder through the Log property.
        /// </summary>
        private readonly Log log = new Log(Path.Combine(Path.GetTempPath(), "QuickAccess.log"));

        #endregion

        #region Constructors

        public MainWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is the first point where the window handle exists, so the hook can
            // be attached here. The hook goes on before loading, so plugins see messages from the
            // start.
            HwndSource.FromHwnd(Handle).AddHook(WndProc);
            LoadPlugins();
        }

        /// <summary>
        /// Creates every public IPlugin class in the dlls of the Plugins folder beside the exe and initializes it.
        /// </summary>
        private void LoadPlugins()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            if (!Directory.Exists(folder))
                return;
            // IDs count up across all dlls and include plugins that then fail. With three classes
            // where the second fails, the kept IDs are 0 and 2.
            int nextID = 0;
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes()
                    .Where(t => t.IsClass && !t.IsAbstract && typeof(IPlugin).IsAssignableFrom(t)))
                {
                    int pluginID = nextID++;
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // plugin class.
                    PluginItem item = new PluginItem((IPlugin)Activator.CreateInstance(type));
                    // The item is registered before Initialize because a plugin may call
                    // SetPluginControllerUI and the other ID methods from inside Initialize. Those
                    // calls look the ID up in this dictionary and would throw if it were not there
                    // yet.
                    plugins.Add(pluginID, item);
                    pluginPanel.Children.Add(item);
                    if (item.Plugin.Initialize(this, pluginID) == 0)
                    {
                        item.ShowPluginInfo();
                    }
                    else
                    {
                        // A failed plugin is dropped from the dictionary and the panel, so it gets
                        // no messages and Release is never called on it.
                        plugins.Remove(pluginID);
                        pluginPanel.Children.Remove(item);
                    }
                }
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Plugins see every message, including WM_SHOW_QUICKACCESS, before the window reacts
            // to it.
            foreach (PluginItem item in plugins.Values)
                item.Plugin.ProcessMessage(hwnd, (uint)msg, wParam, lParam);
            if (msg == WM_SHOW_QUICKACCESS)
            {
                Show();
                Activate();
            }
            // handled is never set, so WPF and the default window procedure still process every
            // message.
            return IntPtr.Zero;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Only plugins whose Initialize succeeded are in the dictionary at this point.
            foreach (PluginItem item in plugins.Values)
                item.Plugin.Release();
        }

        #endregion

        #region IQuickAccess

        public string GetStringByKey(string key)
        {
            // The key is looked up in application-level resources. A missing key or a non-string
            // value gives an empty string, not null.
            return Application.Current.Resources[key] as string ?? string.Empty;
        }

        public IntPtr Handle
        {
            // A new helper is built on each read. Before the window source is created it yields
            // IntPtr.Zero.
            get { return new WindowInteropHelper(this).Handle; }
        }

        public System.Windows.Controls.RadioButton CreateQaStyleRadioButton()
        {
            // The style comes from this window's own resources, not the application's.
            return new System.Windows.Controls.RadioButton { Style = (Style)Resources["QaRadioButtonStyle"] };
        }

        public ToggleSwitchButton CreateQaStyleToggleSwitchButton()
        {
            return new ToggleSwitchButton();
        }

        public ResourceDictionary ResourceDict
        {
            get { return Resources; }
        }

        public Log Log
        {
            get { return log; }
        }

        public string ServicePipeName
        {
            get { return "QuickAccessServicePipe"; }
        }

        public string AdminAgentPipeName
        {
            get { return "QuickAccessAdminAgentPipe"; }
        }

        public string QuickAccessRegPath
        {
            get { return Startup.QUICKACCESS_REG_PATH; }
        }

        public void SetPluginControllerUI(int pluginID, UIElement controllerUI)
        {
            plugins[pluginID].controllerSlot.Content = controllerUI;
        }

        public void SetPluginCustomUI(int pluginID, UIElement customUI)
        {
            plugins[pluginID].customSlot.Content = customUI;
        }

        public void UpdatePluginDescription(int pluginID, string description)
        {
            PluginItem item = plugins[pluginID];
            // The plugin's own PluginDescription is kept in step with the text shown in its row.
            item.Plugin.PluginDescription = description;
            item.descriptionText.Text = description;
        }

        public void SetPluginDescriptionInfo(int pluginID, string description)
        {
            UpdatePluginDescription(pluginID, description);
            // Unlike UpdatePluginDescription, this also makes the text visible again after
            // HideDescriptionInfoUI.
            plugins[pluginID].descriptionText.Visibility = Visibility.Visible;
        }

        public void HideDescriptionInfoUI(int pluginID)
        {
            plugins[pluginID].descriptionText.Visibility = Visibility.Collapsed;
        }

        public void StartLoadingAnimation(int pluginID)
        {
            StartLoadingAnimation(plugins[pluginID].controllerSlot, plugins[pluginID].loadingIcon);
        }

        public void StartLoadingAnimation(UIElement controller, LoadingIcon loadingIcon)
        {
            // The controller is hidden while the icon spins. StopLoadingAnimation reverses both
            // steps.
            controller.Visibility = Visibility.Collapsed;
            loadingIcon.Visibility = Visibility.Visible;
            loadingIcon.Start();
        }

        public void StopLoadingAnimation(int pluginID)
        {
            StopLoadingAnimation(plugins[pluginID].controllerSlot, plugins[pluginID].loadingIcon);
        }

        public void StopLoadingAnimation(UIElement controller, LoadingIcon loadingIcon)
        {
            loadingIcon.Stop();
            loadingIcon.Visibility = Visibility.Collapsed;
            controller.Visibility = Visibility.Visible;
        }

        public bool IsLoadingAnimation(int pluginID)
        {
            // This reflects only the plugin's own loading icon. The overloads that take other
            // elements do not change it.
            return plugins[pluginID].loadingIcon.Visibility == Visibility.Visible;
        }

        public void ShowPluginUI(int pluginID)
        {
            plugins[pluginID].customSlot.Visibility = Visibility.Visible;
        }

        public void HidePluginUI(int pluginID)
        {
            plugins[pluginID].customSlot.Visibility = Visibility.Collapsed;
        }

        public void SetErrInfo(int pluginID, string errInfo)
        {
            plugins[pluginID].errInfoText.Text = errInfo;
        }

        public void ShowErrInfoUI(int pluginID)
        {
            plugins[pluginID].errInfoText.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the error text and collapses the description, so only the error is visible in the
        /// row.
        /// </summary>
        public void ShowErrInfoWitoutDescription(int pluginID)
        {
            ShowErrInfoUI(pluginID);
            HideDescriptionInfoUI(pluginID);
        }

        public void HideErrInfoUI(int pluginID)
        {
            plugins[pluginID].errInfoText.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stand-in for the analytics service, which can't be reached: writes the event to the log.
        /// </summary>
        public void SendTrackEvent(string action, string category, string label)
        {
            log.Write(string.Format("Track event: action={0}, category={1}, label={2}", action, category, label));
        }

        #endregion
    }
    #endregion
}
