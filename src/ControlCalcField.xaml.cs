/*
 * Gives a calculation field its label, text, units and read-only flag as WPF dependency
 * properties, so that bindings and styles can set them. The CLR properties below only forward to
 * GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// A labelled input or output of a calculation, with its units.
    /// </summary>
    public partial class ControlCalcField : UserControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ControlCalcField));
        /// <summary>
        /// Text alone binds two-way by default and starts as an empty string, so a binding on it
        /// writes the edited value back to its source without Mode=TwoWay. Label and Units start as
        /// null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ControlCalcField),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register("Units", typeof(string), typeof(ControlCalcField));
        /// <summary>
        /// No metadata is given, so Readonly starts as false and a field is editable unless it is
        /// set.
        /// </summary>
        public static readonly DependencyProperty ReadonlyProperty = DependencyProperty.Register("Readonly", typeof(bool), typeof(ControlCalcField));

        public ControlCalcField()
        {
            InitializeComponent();
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Bindings and XAML set TextProperty through SetValue without calling this setter, so code
        /// added here would not run for them.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Units
        {
            get { return (string)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        public bool Readonly
        {
            get { return (bool)GetValue(ReadonlyProperty); }
            set { SetValue(ReadonlyProperty, value); }
        }
    }

    /// <summary>
    /// The same field, under the name that marks a result.
    /// </summary>
    public class ControlWelvatroOut : ControlCalcField
    {
    }
}
