/*
 * Wraps a storyboard resource named ShowLoading so that callers can run and halt the loading
 * animation through Start and Stop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace QuickAccess
{
    #region LoadingIcon class

    /// <summary>
    /// Interaction logic for LoadingIcon.xaml
    /// </summary>
    public partial class LoadingIcon : UserControl
    {
        #region Member variables

        private Storyboard ShowLoading;

        #endregion

        #region Constructors
        public LoadingIcon()
        {
            InitializeComponent();
            // The lookup runs once, here. Start and Stop both call into the stored result, so they
            // depend on this lookup having found a Storyboard.
            this.ShowLoading = TryFindResource("ShowLoading") as Storyboard;
        }

        #endregion

        #region Public methods
        public void Start()
        {
            ShowLoading.Begin();
        }

        public void Stop()
        {
            ShowLoading.Stop();
        }

        #endregion

    }
    #endregion
}
