/*
 * Gives a labelled choice its header, item list and selected item as dependency properties, so
 * that a parent can bind it to its data.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// A labelled choice. Its ComboBox's SelectionChanged bubbles out of it.
    /// </summary>
    public partial class ControlWelvatroComboBoxLead : UserControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(ControlWelvatroComboBoxLead));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ControlWelvatroComboBoxLead));
        /// <summary>
        /// SelectedItem alone binds two-way by default and starts as null, so a choice is written
        /// back to the bound source without Mode=TwoWay. ItemsSource takes any IEnumerable.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ControlWelvatroComboBoxLead),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ControlWelvatroComboBoxLead()
        {
            InitializeComponent();
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Bindings set ItemsSourceProperty through SetValue and never call this setter, so code
        /// added here would not run for them.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
