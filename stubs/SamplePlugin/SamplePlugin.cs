// Stand-in for the outside plugins that QuickAccess loads: a switch whose change the host shows with its
// loading animation, description and custom UI.

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using QuickAccess;

namespace SamplePlugin
{
    #region SamplePlugin class

    /// <summary>
    /// A plugin with one switch, for trying the host.
    /// </summary>
    public class SamplePlugin : IPlugin
    {
        #region Member variables

        private IQuickAccess host;
        private int pluginID;
        private ToggleSwitchButton toggleSwitch;
        private readonly TextBlock messageText = new TextBlock();
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        #endregion

        #region IPlugin

        public string PluginName { get; set; } = "Sample plugin";

        public string PluginDescription { get; set; } = "Off";

        public bool CanNotify
        {
            get { return true; }
        }

        public bool NotificationEnabled { get; set; }

        public int Initialize(IQuickAccess host, int pluginID)
        {
            this.host = host;
            this.pluginID = pluginID;
            toggleSwitch = host.CreateQaStyleToggleSwitchButton();
            toggleSwitch.ToggleSwitchButtonChange += toggleSwitch_ToggleSwitchButtonChange;
            timer.Tick += timer_Tick;
            host.SetPluginControllerUI(pluginID, toggleSwitch);
            host.SetPluginCustomUI(pluginID, messageText);
            return 0;
        }

        public int Release()
        {
            timer.Stop();
            return 0;
        }

        public void ProcessMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            messageText.Text = string.Format("Last message: {0}", msg);
        }

        #endregion

        #region Private methods

        private string State
        {
            get { return toggleSwitch.IsChecked ? "On" : "Off"; }
        }

        private void toggleSwitch_ToggleSwitchButtonChange(object sender, RoutedEventArgs e)
        {
            host.SendTrackEvent("Switch", PluginName, State);
            host.Log.Write(string.Format("{0}: switched {1}", PluginName, State));
            host.StartLoadingAnimation(pluginID);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            host.StopLoadingAnimation(pluginID);
            host.UpdatePluginDescription(pluginID, State);
            if (toggleSwitch.IsChecked)
                host.ShowPluginUI(pluginID);
            else
                host.HidePluginUI(pluginID);
        }

        #endregion
    }
    #endregion
}
