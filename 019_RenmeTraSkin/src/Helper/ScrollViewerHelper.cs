/*
 * Attached property that lets a nested ScrollViewer pass wheel input to the nearest enclosing
 * ScrollViewer once it can scroll no further in that direction. A change of the property on a
 * ScrollViewer attaches a PreviewMouseWheel handler. The handler fires at the top with an upward
 * wheel (positive Delta) or at the bottom with a downward one. It then raises a fresh MouseWheel
 * event on the ancestor and marks the original event handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.Skin.Helper
{
    public static class ScrollViewerHelper
    {
        public static readonly DependencyProperty EnableNestedScrollProperty =
            DependencyProperty.RegisterAttached("EnableNestedScroll", typeof(bool), typeof(ScrollViewerHelper),
                new PropertyMetadata(false, OnEnableNestedScrollChanged));

        public static bool GetEnableNestedScroll(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableNestedScrollProperty);
        }

        public static void SetEnableNestedScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableNestedScrollProperty, value);
        }

        private static void OnEnableNestedScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer scrollViewer)
            {
                scrollViewer.PreviewMouseWheel += (sender, args) =>
                {
                    if (args.Handled)
                        return;

                    // 检查是否已经到达顶部或底部
                    bool isAtTop = scrollViewer.VerticalOffset == 0;
                    // A 0.1 tolerance is used because offsets are doubles. A viewer with nothing
                    // to scroll (ScrollableHeight 0, offset 0) counts as both top and bottom, so
                    // any wheel movement goes to the parent.
                    bool isAtBottom = Math.Abs(scrollViewer.VerticalOffset - scrollViewer.ScrollableHeight) < 0.1;

                    // 如果已经到达顶部或底部，并且用户尝试继续向外滚动
                    if ((isAtTop && args.Delta > 0) || (isAtBottom && args.Delta < 0))
                    {
                        var parentScrollViewer = FindParentScrollViewer(scrollViewer);
                        // With no ancestor ScrollViewer the event is left unhandled and the inner
                        // viewer processes the wheel normally.
                        if (parentScrollViewer != null)
                        {
                            // 将鼠标滚动事件传递给父级
                            var eventArg = new MouseWheelEventArgs(args.MouseDevice, args.Timestamp, args.Delta);
                            // A new args object is needed so the routed event is MouseWheel rather
                            // than the Preview event it came from. The parent then handles it as
                            // its own wheel input with the same Delta.
                            eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                            parentScrollViewer.RaiseEvent(eventArg);
                            args.Handled = true; // 阻止当前 ScrollViewer 继续滚动
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Walks visual parents upward, starting above the given element. Returns the first
        /// ScrollViewer found, or null at the root of the tree.
        /// </summary>
        private static ScrollViewer FindParentScrollViewer(DependencyObject child)
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is ScrollViewer))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as ScrollViewer;
        }
    }
}
