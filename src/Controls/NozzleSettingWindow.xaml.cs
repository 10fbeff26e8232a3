using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObriRa.SettingPage.ViewModels;

namespace ObriRa.SettingPage.Controls
{
    /// <summary>
    /// NozzleSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NozzleSettingWindow : Window
    {
        public NozzleSettingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moving focus off the edited text box makes its pending edit take effect before the
        /// window is used further.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var textbox = Keyboard.FocusedElement as TextBox;

            if (textbox != null)
            {
                // Next is tried so focus lands on the following element.
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                textbox.MoveFocus(tRequest);
            }
        }

        /// <summary>
        /// A colour choice hands its row to the view model, which shows the colour's RGB.
        /// </summary>
        private void ColorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((NozzleSettingViewModel)DataContext).Command_SelectedColorChanged.Execute(((FrameworkElement)sender).DataContext);
        }
    }
}
