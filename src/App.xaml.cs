using System.Windows;

namespace Welvatro.Forms
{
    /// <summary>
    /// The program starts with the main window that App.xaml names.
    /// </summary>
    public partial class App : Application
    {
    }
}
