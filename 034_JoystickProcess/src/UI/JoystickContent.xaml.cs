/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using JoystickProcess.UIData;

using JoystickProcess.UI;
namespace JoystickProcess.UI
{
    public partial class JoystickContent : UserControl
    {

        public JoystickContent()
        {
            InitializeComponent();
        }
    }
}
