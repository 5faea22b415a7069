/*
 * Hosts the shortcuts view; the constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaktionslogik für ControlShortCuts.xaml
    /// </summary>
    public partial class ControlShortCuts : UserControl
    {
        public ControlShortCuts()
        {
            InitializeComponent();
        }
    }
}
