// Replaces the outside control library KnFun_Controls, which is not available here: only the
// control that SettingPage.xaml names, as a plain TextBox.
using System.Windows.Controls;

namespace KnFun_Controls.Controls
{
    public class KnFun_TextBox : TextBox
    {
    }
}
