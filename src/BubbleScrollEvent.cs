/*
 * Attached to a UI element, it marks each preview mouse-wheel event handled and raises a new
 * MouseWheel event with the same device, timestamp and delta from that element, which bubbles to
 * its ancestors. Marking the preview handled keeps inner scrolling controls from using the wheel,
 * so an enclosing scroll view scrolls. OnDetaching removes the handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Welvatro.Forms
{
    /// <summary>
    /// This public class allows nested scroll views to properly scroll to the parent view.
    /// </summary>
    public sealed class BubbleScrollEvent : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseWheel += this.AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseWheel -= this.AssociatedObject_PreviewMouseWheel;
            base.OnDetaching();
        }

        private void AssociatedObject_PreviewMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = UIElement.MouseWheelEvent;
            AssociatedObject.RaiseEvent(eventArg);
        }
    }

}
