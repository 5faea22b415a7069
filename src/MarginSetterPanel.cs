using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// This class handles margin settings for panels 
    /// </summary>
    public class MarginSetterPanel
    {
        /// <summary>
        /// Register a required margin property.
        /// </summary>
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.RegisterAttached("Margin", typeof(Thickness), typeof(MarginSetterPanel),
            new UIPropertyMetadata(new Thickness(), new PropertyChangedCallback(MarginChangedCallback)));

        /// <summary>
        /// Get the margin result of the dependency property registry.
        /// </summary>
        public static Thickness GetMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(MarginProperty);
        }

        /// <summary>
        /// Set the margin value to apply to the margin variable.
        /// </summary>
        public static void SetMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(MarginProperty, value);
        }

        /// <summary>
        /// Process the margin value callback changes.
        /// </summary>
        private static void MarginChangedCallback(object sender, DependencyPropertyChangedEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel == null) return;

            // A Loaded handler is added on every margin change and never removed, so repeated
            // changes stack handlers. Margins are applied only when the panel loads, not at the
            // moment the value changes.
            panel.Loaded += panel_Loaded;
        }

        private static void panel_Loaded(object sender, RoutedEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel != null)
            {
                // Only direct children that are FrameworkElements get the margin, and any margin
                // they had before is overwritten.
                foreach (object item in panel.Children)
                {
                    FrameworkElement child = item as FrameworkElement;
                    if (child != null)
                        child.Margin = GetMargin(panel);
                }
            }
        }
    }
}
