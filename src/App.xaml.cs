using System.Windows;

namespace MyAPP
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // The first access creates the window. Closing it ends the program, as it is the last
            // window.
            MyAPP.MainWindow.Instance.Show();
        }
    }
}
