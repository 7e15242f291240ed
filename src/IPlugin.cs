using System;

namespace QuickAccess
{
    /// <summary>
    /// Interface for plugin
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// initialize plugin
        /// </summary>
        /// <returns>Return 0 if the plugin is initialized successfully, otherwise a non-zero value is returned</returns>
        int Initialize(IQuickAccess host, int pluginID);

        /// <summary>
        /// release plugin
        /// </summary>
        /// <returns>Return 0 if the plugin is released successfully, otherwise a non-zero value is returned</returns>
        int Release();

        /// <summary>
        /// Process the message.
        /// </summary>
        /// <param name="hwnd">Source window that sends this message</param>
        /// <param name="msg">Message</param>
        /// <param name="wParam">Additional message-specific information.</param>
        /// <param name="lParam">Additional message-specific information</param>
        void ProcessMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Name the host can show for this plugin; the setter lets the host or the plugin replace
        /// it after loading.
        /// </summary>
        string PluginName { get; set; }

        /// <summary>
        /// Text describing the plugin; the host also exposes UpdatePluginDescription and
        /// SetPluginDescriptionInfo for changing it by plugin ID.
        /// </summary>
        string PluginDescription { get; set; }

        /// <summary>
        /// Read-only, so only the plugin decides whether it supports notifications at all.
        /// </summary>
        bool CanNotify { get; }

        /// <summary>
        /// Writable switch for notifications, separate from CanNotify.
        /// </summary>
        bool NotificationEnabled { get; set; }
    }
}
