// Stand-in for AVM600UserControl.Main, the WPF control panel of another program that AVX960Control
// hosts (not part of this code): a plain UserControl that shows who is logged in and logs out.
namespace AVM600UserControl
{
    using System.Windows.Controls;

    /// <summary>
    /// The panel: a text line with the session state; LogOut ends the session.
    /// </summary>
    public class Main : UserControl
    {
        private readonly TextBlock m_State = new TextBlock { Text = "Logged in" };

        public Main()
        {
            Content = m_State;
        }

        /// <summary>True until LogOut is called.</summary>
        public bool IsLoggedIn { get; private set; } = true;

        /// <summary>Ends the panel's session.</summary>
        public void LogOut()
        {
            IsLoggedIn = false;
            m_State.Text = "Logged out";
        }
    }
}
