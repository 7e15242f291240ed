using System;
using System.Windows;
using TsDotNetLib;

namespace QuickAccess
{
    public interface IQuickAccess
    {
        /// <summary>
        /// Get the resource string value of key.
        /// </summary>
        /// <param name="key">Key of the string to find</param>
        /// <returns>Localized String, if not found, return string.Empty</returns>
        string GetStringByKey(string key);

        /// <summary>
        /// Return the main form handle 
        /// </summary>
        IntPtr Handle { get; }

        /// <summary>
        /// Create RadioButton that has the same style as Quick Access
        /// </summary>
        System.Windows.Controls.RadioButton CreateQaStyleRadioButton();

        /// <summary>
        /// Create ToggleSwitchButton that has the same style as Quick Access
        /// </summary>
        ToggleSwitchButton CreateQaStyleToggleSwitchButton();

        /// <summary>
        ///  Returns the ResourceDictionary contains brush resources, such as TopbarButtonHoverBrush, TopbarButtonPressedBrush and so on.
        /// </summary>
        ResourceDictionary ResourceDict { get; }

        /// <summary>
        ///  Returns the object which is used to write logs in a text file.
        /// </summary>
        Log Log { get; }

        /// <summary>
        /// Returns the pipe name which is used to comunicate with the service.
        /// </summary>
        string ServicePipeName { get; }

        /// <summary>
        /// returns the pipe name which is used to comunicate with the administrator agent.
        /// </summary>
        string AdminAgentPipeName { get; }

        /// <summary>
        /// returns the registery path of QuickAccess
        /// </summary>
        string QuickAccessRegPath { get; }

        /// <summary>
        /// Set plugin UI which controls plugin.
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        /// <param name="controllerUI">UI which controls the plugin.</param>
        void SetPluginControllerUI(int pluginID, UIElement controllerUI);

        /// <summary>
        /// Set plugin UI which display plugin information.
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        /// <param name="customUI">UI which display plugin information.</param>
        void SetPluginCustomUI(int pluginID, UIElement customUI);

        /// <summary>
        /// Update plugin's description
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        /// <param name="description">The string of description.</param>
        void UpdatePluginDescription(int pluginID, string description);

        /// <summary>
        /// Start the loading animation of the plugin
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        void StartLoadingAnimation(int pluginID);

        /// <summary>
        /// Start the loading animation of UI
        /// </summary>
        /// <param name="controller">The UI container which owns loadingIcon</param>
        /// <param name="loadingIcon">The icon to display</param>
        void StartLoadingAnimation(UIElement controller, LoadingIcon loadingIcon);

        /// <summary>
        /// Stop the loading animation of the plugin
        /// </summary>
        void StopLoadingAnimation(int pluginID);

        /// <summary>
        /// Stop the loading animation of UI
        /// </summary>
        /// <param name="controller">The UI container which owns loadingIcon</param>
        /// <param name="loadingIcon">The icon to display</param>
        void StopLoadingAnimation(UIElement controller, LoadingIcon loadingIcon);

        /// <summary>
        /// If it is loading animation
        /// </summary>
        bool IsLoadingAnimation(int pluginID);

        /// <summary>
        /// Show the plugin's custom UI.
        /// </summary>
        void ShowPluginUI(int pluginID);

        /// <summary>
        /// Hide the plugin's custom UI.
        /// </summary>
        void HidePluginUI(int pluginID);

        /// <summary>
        /// Show the error info UI.
        /// </summary>
        void ShowErrInfoUI(int pluginID);

        /// <summary>
        /// Show the error info UI without description.
        /// </summary>
        void ShowErrInfoWitoutDescription(int pluginID);
        
        /// <summary>
        /// Hide the error info UI.
        /// </summary>
        void HideErrInfoUI(int pluginID);

        /// <summary>
        /// Set error info of the plugin.
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        /// <param name="errInfo">Error info of the plugin</param>
        void SetErrInfo(int pluginID, string errInfo);

        /// <summary>
        /// Hide the description UI of the plugin.
        /// </summary>
        void HideDescriptionInfoUI(int pluginID);

        /// <summary>
        /// Send google analytics track event.
        /// </summary>
        /// <param name="action">Action string</param>
        /// <param name="category">category string</param>
        /// <param name="label">label string</param>
        void SendTrackEvent(string action, string category, string label);

        /// <summary>
        /// Set plugin sescription.
        /// </summary>
        /// <param name="pluginID">ID of the plugin</param>
        /// <param name="description">Description of the plugin</param>
        void SetPluginDescriptionInfo(int pluginID, string description);
    }
}
