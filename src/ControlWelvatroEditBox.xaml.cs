using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welvatro.Forms
{
    /// <summary>
    /// A labelled number box. A typed value is taken on Enter or when the box loses focus, and
    /// only when it is a number of an allowed sign; anything else is refused and the box shows the
    /// value it had.
    /// </summary>
    public partial class ControlWelvatroEditBox : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ControlWelvatroEditBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ControlWelvatroEditBox)d).tbxValue.Text = (string)e.NewValue));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(ControlWelvatroEditBox));
        public static readonly DependencyProperty DSCLabelProperty = DependencyProperty.Register("DSCLabel", typeof(string), typeof(ControlWelvatroEditBox));
        public static readonly DependencyProperty DSCIsEnabledProperty = DependencyProperty.Register("DSCIsEnabled", typeof(bool), typeof(ControlWelvatroEditBox), new PropertyMetadata(true));
        public static readonly DependencyProperty DSCShowCheckBoxProperty = DependencyProperty.Register("DSCShowCheckBox", typeof(Visibility), typeof(ControlWelvatroEditBox), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty DSCIsCheckBoxEnabledProperty = DependencyProperty.Register("DSCIsCheckBoxEnabled", typeof(bool), typeof(ControlWelvatroEditBox), new PropertyMetadata(true));

        public ControlWelvatroEditBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when a typed value has been taken.
        /// </summary>
        public event EventHandler DataChanged;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The caption after the box, such as its units.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public string DSCLabel
        {
            get { return (string)GetValue(DSCLabelProperty); }
            set { SetValue(DSCLabelProperty, value); }
        }

        /// <summary>
        /// False makes the box read-only.
        /// </summary>
        public bool DSCIsEnabled
        {
            get { return (bool)GetValue(DSCIsEnabledProperty); }
            set { SetValue(DSCIsEnabledProperty, value); }
        }

        public Visibility DSCShowCheckBox
        {
            get { return (Visibility)GetValue(DSCShowCheckBoxProperty); }
            set { SetValue(DSCShowCheckBoxProperty, value); }
        }

        public bool DSCIsCheckBoxEnabled
        {
            get { return (bool)GetValue(DSCIsCheckBoxEnabledProperty); }
            set { SetValue(DSCIsCheckBoxEnabledProperty, value); }
        }

        public bool DSCAllowPositives { get; set; } = true;
        public bool DSCAllowNegatives { get; set; } = true;
        public bool DSCAllowZero { get; set; } = true;

        private void tbxValue_LostFocus(object sender, RoutedEventArgs e)
        {
            Commit();
        }

        private void tbxValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Commit();
            }
        }

        /// <summary>
        /// Bindings read numbers in the invariant form, so the box does too.
        /// </summary>
        private void Commit()
        {
            if (tbxValue.Text == Text)
            {
                return;
            }
            if (double.TryParse(tbxValue.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
                && (value > 0 ? DSCAllowPositives : value < 0 ? DSCAllowNegatives : DSCAllowZero))
            {
                Text = tbxValue.Text;
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                tbxValue.Text = Text;
            }
        }
    }
}
