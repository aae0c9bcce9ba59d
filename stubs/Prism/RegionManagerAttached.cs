// Stands in for Prism (Prism.Wpf 8, Prism.Regions.RegionManager): the XAML side of regions.
// prism:RegionManager.RegionName="X" on a ContentControl (shows the active view) or an ItemsControl (shows
// all views) makes region X in the nearest prism:RegionManager.RegionManager up the tree; a host that has
// none when it is loaded joins the app's region manager.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Prism.Ioc;

namespace Prism.Regions
{
    public partial class RegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionManagerChanged));

        // Hosts whose region is not made yet.
        private static readonly List<WeakReference> PendingHosts = new List<WeakReference>();

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        /// <summary>Makes the pending regions whose host now finds a region manager up its tree.</summary>
        public static void UpdateRegions()
        {
            PendingHosts.RemoveAll(w => !w.IsAlive);
            foreach (var host in PendingHosts.Select(w => w.Target as DependencyObject).Where(h => h != null).ToList())
                TryCreateRegion(host, false);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewValue as string)) return;
            PendingHosts.Add(new WeakReference(d));
            if (d is FrameworkElement element) element.Loaded += OnHostLoaded;
            TryCreateRegion(d, false);
        }

        private static void OnRegionManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => UpdateRegions();

        private static void OnHostLoaded(object sender, RoutedEventArgs e) => TryCreateRegion((DependencyObject)sender, true);

        private static void TryCreateRegion(DependencyObject host, bool useAppRegionManager)
        {
            if (!PendingHosts.Any(w => w.Target == host)) return;
            var manager = FindRegionManager(host);
            if (manager == null && useAppRegionManager && ContainerLocator.Current != null && ContainerLocator.Current.IsRegistered(typeof(IRegionManager)))
                manager = ContainerLocator.Current.Resolve<IRegionManager>();
            if (manager == null) return;

            PendingHosts.RemoveAll(w => w.Target == host || !w.IsAlive);
            if (host is FrameworkElement element) element.Loaded -= OnHostLoaded;
            var region = new Region(GetRegionName(host));
            Adapt(host, region);
            manager.Regions.Add(region);
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (var current = element; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                var manager = GetRegionManager(current);
                if (manager != null) return manager;
            }
            return null;
        }

        private static void Adapt(DependencyObject host, IRegion region)
        {
            switch (host)
            {
                case ContentControl contentControl:
                    ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (s, e) => contentControl.Content = region.ActiveViews.FirstOrDefault();
                    break;
                // A Selector such as a TabControl is handled here as a plain ItemsControl, so its
                // selection does not follow the active view as with Prism's Selector adapter.
                case ItemsControl itemsControl:
                    itemsControl.ItemsSource = region.Views;
                    break;
                default:
                    throw new InvalidOperationException($"A region cannot be hosted by a {host.GetType().FullName}; use a ContentControl or an ItemsControl.");
            }
        }
    }
}
