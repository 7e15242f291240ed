/*
 * Turns a slider into a two-state switch. A click without dragging flips it between 0 and 1, and a
 * long enough drag snaps it to the nearer end. Only those two outcomes update IsChecked and raise
 * RadioChanged. The IsChecked wrapper keeps RadioSlider and the dependency property in step, and
 * the control's enabled state is copied onto the slider.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuickAccess
{
    #region RadioButton class

    /// <summary>
    /// Interaction logic for RadioButton.xaml
    /// </summary>
    public partial class RadioButton : UserControl
    {
        #region Internal variables

        /// <summary>
        /// Holds the slider value captured on mouse down, which the release handler compares
        /// against to tell a click from a drag.
        /// </summary>
        double mouseDownSliderValue;
        bool isMouseDown = false;

        #endregion

        #region External property

        public static readonly DependencyProperty IsCheckedProperty = 
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(RadioButton), new PropertyMetadata(false));
        #endregion

        #region External event handler

        public event RoutedEventHandler RadioChanged;

        #endregion

        #region Constructors

        public RadioButton()
        {
            InitializeComponent();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Worked cases for a press at 0: a release at 0 toggles to 1. A release at 0.8 differs by
        /// more than 0.5 and snaps to 1. A release at 0.5 differs by exactly 0.5, so it snaps back
        /// to 0 and returns without raising the event.
        /// </summary>
        private void slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ignores a release that did not follow a press seen by the mouse-down handler below.
            if (!isMouseDown)
                return;
            isMouseDown = false;

            Slider slider = sender as Slider;

            if (slider.Value == mouseDownSliderValue)
                slider.Value = (slider.Value == 0) ? 1 : 0;
            else if (Math.Abs(slider.Value - mouseDownSliderValue)>0.5)
                slider.Value = (slider.Value > 0.5) ? 1 : 0;
            else
            {
                slider.Value = (slider.Value > 0.5) ? 1 : 0;
                return;
            }
            
            // Assigning through the wrapper writes the slider value again. The handlers receive
            // the mouse event arguments as their RoutedEventArgs.
            IsChecked = slider.Value == 1;
            if (this.RadioChanged != null)
            {
                this.RadioChanged(this,e);
            }
        }

        /// <summary>
        /// Function of slider mousedown event 
        /// </summary>
        private void slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = true;
            mouseDownSliderValue = (sender as Slider).Value;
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
                return (bool)GetValue(IsCheckedProperty);
            }

            // Only assignments through this wrapper move the slider. A binding or SetValue on
            // IsCheckedProperty changes the value without touching it, and no assignment here
            // raises RadioChanged.
            set
            {
                if(value)
                    this.RadioSlider.Value = 1;
                else
                    this.RadioSlider.Value = 0;

                this.SetValue(IsCheckedProperty, value);
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the enabled state at load; the handler below keeps the slider in step on
            // later changes.
            RadioSlider.IsEnabled = IsEnabled;
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RadioSlider.IsEnabled = (bool)e.NewValue;
        }

    }
    #endregion
}
