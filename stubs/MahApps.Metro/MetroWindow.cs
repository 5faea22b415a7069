// Stand-in for MahApps.Metro (not served by the NuGet here): only the members that Welvatro calls.
// MetroWindow is a plain WPF window that raises WindowTransitionCompleted once it has appeared.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window whose appearance transition completes when its content is first rendered.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly RoutedEvent WindowTransitionCompletedEvent = EventManager.RegisterRoutedEvent(
            "WindowTransitionCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MetroWindow));

        public event RoutedEventHandler WindowTransitionCompleted
        {
            add { AddHandler(WindowTransitionCompletedEvent, value); }
            remove { RemoveHandler(WindowTransitionCompletedEvent, value); }
        }

        /// <summary>
        /// ContentRendered comes once, after the window has been shown and drawn: the moment the
        /// real control ends its transition.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            RaiseEvent(new RoutedEventArgs(WindowTransitionCompletedEvent, this));
        }
    }
}
