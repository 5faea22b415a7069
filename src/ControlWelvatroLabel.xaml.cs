/*
 * Gives a label and its value as dependency properties that bindings can set. None has metadata,
 * so each binds one way by default and starts as null or false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// A label with a value beside it. Its text binds one way, since it shows results.
    /// </summary>
    public partial class ControlWelvatroLabel : UserControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ControlWelvatroLabel));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ControlWelvatroLabel));
        /// <summary>
        /// The name is ReadOnly here but Readonly on ControlCalcField, so XAML must use each
        /// control's own spelling.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(ControlWelvatroLabel));

        public ControlWelvatroLabel()
        {
            InitializeComponent();
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Bindings set TextProperty directly and skip this setter.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }
    }
}
