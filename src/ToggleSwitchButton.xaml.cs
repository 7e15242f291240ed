/*
 * Wraps an inner toggleButton as a switch whose IsChecked dependency property follows the button,
 * and mirrors the control's enabled state onto it. User clicks copy the button's state into
 * IsChecked and raise ToggleSwitchButtonChange. Setting IsChecked from code moves the button but
 * raises no event.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuickAccess
{
    #region ToggleSwitchButton class

    /// <summary>
    /// ToggleSwitchButton
    /// </summary>
    public partial class ToggleSwitchButton : UserControl
    {
        #region External property

        public static readonly DependencyProperty IsCheckedProperty = 
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToggleSwitchButton),new PropertyMetadata(false));
        #endregion

        #region External event handler

        public event RoutedEventHandler ToggleSwitchButtonChange;

        #endregion

        #region Constructors
        public ToggleSwitchButton()
        {
            InitializeComponent();           
        }
        #endregion

        #region Private methods

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the enabled state at load; the handler below keeps the button in step on
            // later changes.
            toggleButton.IsEnabled = IsEnabled;
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            toggleButton.IsEnabled = (bool)e.NewValue;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Get and set function
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return (bool)this.GetValue(IsCheckedProperty);
            }

            // Only assignments through this wrapper update toggleButton. A binding or SetValue on
            // IsCheckedProperty changes the value without touching the button.
            set
            {
                if (value)
                {
                    toggleButton.IsChecked = true;
                    this.SetValue(IsCheckedProperty, value);
                }
                else
                {
                    toggleButton.IsChecked = false;
                    this.SetValue(IsCheckedProperty, value);
                }               
            }
        }
        #endregion

        private void toggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Writes back the value the button already holds, which leaves the button as it is and
            // stores the state in the dependency property before the event handlers run.
            IsChecked = toggleButton.IsChecked.Value;
            if (this.ToggleSwitchButtonChange != null)
            {
                this.ToggleSwitchButtonChange(this,e);
            }
        }
    }
    #endregion
}
