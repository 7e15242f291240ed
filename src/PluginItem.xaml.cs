using System.Windows;
using System.Windows.Controls;

namespace QuickAccess
{
    #region PluginItem class

    /// <summary>
    /// The row that the main window shows for one plugin.
    /// </summary>
    public partial class PluginItem : UserControl
    {
        #region Member variables

        internal readonly IPlugin Plugin;

        #endregion

        #region Constructors

        public PluginItem(IPlugin plugin)
        {
            InitializeComponent();
            this.Plugin = plugin;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Shows the plugin's name, description and notification switch, once it is initialized.
        /// </summary>
        internal void ShowPluginInfo()
        {
            nameText.Text = Plugin.PluginName;
            descriptionText.Text = Plugin.PluginDescription;
            if (Plugin.CanNotify)
            {
                notificationPanel.Visibility = Visibility.Visible;
                notificationSwitch.IsChecked = Plugin.NotificationEnabled;
            }
        }

        #endregion

        #region Private methods

        private void notificationSwitch_ToggleSwitchButtonChange(object sender, RoutedEventArgs e)
        {
            Plugin.NotificationEnabled = notificationSwitch.IsChecked;
        }

        #endregion
    }
    #endregion
}
