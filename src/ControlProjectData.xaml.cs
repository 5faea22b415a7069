/*
 * Caches the control's data context as CommonData each time that context changes.
 */
using Welvatro.UI.DataAccess;
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for ControlProjectData.xaml
    /// </summary>
    public partial class ControlProjectData : UserControl
    {
        CommonData _data;

        public ControlProjectData()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null context leaves the field null, while a context of any other type makes this
            // cast throw.
            _data = ((CommonData)this.DataContext);
        }
    }
}
