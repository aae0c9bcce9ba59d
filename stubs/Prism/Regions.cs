// Stands in for Prism (Prism.Wpf 8, Prism.Regions): named regions that views are navigated into,
// the view registry that fills a region when it appears, and navigation callbacks (INavigationAware).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Regions
{
    public class NavigationParameters : ParametersBase
    {
    }

    public class NavigationContext
    {
        public NavigationContext(Uri uri, NavigationParameters navigationParameters)
        {
            Uri = uri;
            Parameters = navigationParameters ?? new NavigationParameters();
        }

        public Uri Uri { get; }

        public NavigationParameters Parameters { get; }
    }

    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IRegion
    {
        string Name { get; }

        IRegionManager RegionManager { get; set; }

        ReadOnlyObservableCollection<object> Views { get; }

        ReadOnlyObservableCollection<object> ActiveViews { get; }

        IRegionManager Add(object view);

        void Remove(object view);

        void RemoveAll();

        void Activate(object view);

        void RequestNavigate(string target);

        void RequestNavigate(string target, NavigationParameters navigationParameters);
    }

    /// <summary>A region with one active view at a time (what a ContentControl host shows).</summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _activeViews = new ObservableCollection<object>();

        public Region(string name)
        {
            Name = name;
            Views = new ReadOnlyObservableCollection<object>(_views);
            ActiveViews = new ReadOnlyObservableCollection<object>(_activeViews);
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; set; }

        public ReadOnlyObservableCollection<object> Views { get; }

        public ReadOnlyObservableCollection<object> ActiveViews { get; }

        public IRegionManager Add(object view)
        {
            // Adding a view already in the region is ignored here; Prism throws
            // InvalidOperationException.
            if (!_views.Contains(view)) _views.Add(view);
            if (_activeViews.Count == 0) Activate(view);
            return RegionManager;
        }

        public void Remove(object view)
        {
            // A view not in the region is ignored here; Prism's Region.Remove throws
            // ArgumentException.
            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public void RemoveAll()
        {
            _activeViews.Clear();
            _views.Clear();
        }

        public void Activate(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in the region " + Name + ".", nameof(view));
            if (_activeViews.Contains(view)) return;
            _activeViews.Clear();
            _activeViews.Add(view);
        }

        public void RequestNavigate(string target) => RequestNavigate(target, null);

        /// <summary>
        /// Shows the view registered under target: reuses a view of that type already in the region when it
        /// (or its view model) accepts the navigation, else makes one through the container. A failed
        /// navigation is reported to the trace and leaves the region as it was.
        /// </summary>
        public void RequestNavigate(string target, NavigationParameters navigationParameters)
        {
            // There is no navigation journal and no IConfirmNavigationRequest check here, unlike
            // Prism's region navigation service.
            var context = new NavigationContext(new Uri(target, UriKind.RelativeOrAbsolute), navigationParameters);
            try
            {
                foreach (var active in _activeViews.ToArray())
                    MvvmHelpers.ViewAndViewModelAction<INavigationAware>(active, a => a.OnNavigatedFrom(context));

                var view = _views.FirstOrDefault(v => (v.GetType().Name == target || v.GetType().FullName == target) && IsNavigationTarget(v, context));
                if (view == null)
                {
                    view = ContainerLocator.Container.Resolve(typeof(object), target);
                    MvvmHelpers.AutowireViewModel(view);
                    _views.Add(view);
                }
                Activate(view);
                MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, a => a.OnNavigatedTo(context));
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Navigation of region {Name} to {target} failed: {ex}");
            }
        }

        private static bool IsNavigationTarget(object view, NavigationContext context)
        {
            var accepts = true;
            MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, a => accepts &= a.IsNavigationTarget(context));
            return accepts;
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        IRegionManager RegisterViewWithRegion(string regionName, string targetName);
    }

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getViewDelegate)
        {
            RegionName = regionName;
            GetView = getViewDelegate;
        }

        public string RegionName { get; }

        public Func<object> GetView { get; }
    }

    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Type viewType);

        void RegisterViewWithRegion(string regionName, string targetName);
    }

    /// <summary>Views registered for a region by name; a region gets them when it appears (or at once if it exists).</summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly Dictionary<string, List<Func<object>>> _contents = new Dictionary<string, List<Func<object>>>();

        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            List<Func<object>> list;
            lock (_contents)
                list = _contents.TryGetValue(regionName, out var found) ? found.ToList() : new List<Func<object>>();
            return list.Select(get => get()).ToList();
        }

        public void RegisterViewWithRegion(string regionName, Type viewType) =>
            Register(regionName, () => CreateView(ContainerLocator.Container.Resolve(viewType)));

        public void RegisterViewWithRegion(string regionName, string targetName) =>
            Register(regionName, () => CreateView(ContainerLocator.Container.Resolve(typeof(object), targetName)));

        private void Register(string regionName, Func<object> getContent)
        {
            lock (_contents)
            {
                if (!_contents.TryGetValue(regionName, out var list)) _contents[regionName] = list = new List<Func<object>>();
                list.Add(getContent);
            }
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getContent));
        }

        private static object CreateView(object view)
        {
            MvvmHelpers.AutowireViewModel(view);
            return view;
        }
    }

    public partial class RegionManager : IRegionManager
    {
        private IRegionViewRegistry _registry;

        public RegionManager() : this(null)
        {
        }

        public RegionManager(IRegionViewRegistry regionViewRegistry)
        {
            _registry = regionViewRegistry;
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        // The app's registry when one is registered, so views registered anywhere reach this manager's regions.
        private IRegionViewRegistry Registry =>
            _registry ?? (_registry = ContainerLocator.Current != null && ContainerLocator.Current.IsRegistered(typeof(IRegionViewRegistry))
                ? ContainerLocator.Current.Resolve<IRegionViewRegistry>()
                : new RegionViewRegistry());

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            Registry.RegisterViewWithRegion(regionName, viewType);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, string targetName)
        {
            Registry.RegisterViewWithRegion(regionName, targetName);
            return this;
        }

        // A region that joins this manager gets the views already registered for its name, and later ones.
        private void Populate(IRegion region)
        {
            foreach (var view in Registry.GetContents(region.Name)) region.Add(view);
            Registry.ContentRegistered += (s, e) =>
            {
                if (e.RegionName == region.Name && Regions.ContainsRegionWithName(region.Name) && Regions[region.Name] == region) region.Add(e.GetView());
            };
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly RegionManager _owner;
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public RegionCollection(RegionManager owner)
            {
                _owner = owner;
            }

            public IRegion this[string regionName] =>
                _regions.TryGetValue(regionName, out var region)
                    ? region
                    : throw new KeyNotFoundException($"The region manager does not contain the {regionName} region.");

            public void Add(IRegion region)
            {
                if (_regions.ContainsKey(region.Name))
                    throw new ArgumentException($"Region with the given name is already registered: {region.Name}");
                _regions.Add(region.Name, region);
                region.RegionManager = _owner;
                _owner.Populate(region);
            }

            public bool ContainsRegionWithName(string regionName) => _regions.ContainsKey(regionName);

            public IEnumerator<IRegion> GetEnumerator() => _regions.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
