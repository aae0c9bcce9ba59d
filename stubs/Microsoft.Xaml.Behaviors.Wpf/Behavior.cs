// Stand-in for Microsoft.Xaml.Behaviors.Wpf: Behavior / Behavior<T>, BehaviorCollection and the
// Interaction.Behaviors attached collection. A behaviour added to an element's collection is attached to it
// (OnAttached) and detached (OnDetaching) when removed, as in the real library.
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Derives from DependencyObject only. The library's Behavior is an Animatable (a Freezable),
    /// so Freezable features such as cloning and freezing are not available here.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        private readonly Type _associatedType;

        protected Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("A behavior can be attached to one object only.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"{GetType().Name} can only be attached to {_associatedType.Name}.");
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void SetItem(int index, Behavior item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Detach();
            base.ClearItems();
        }
    }

    public static class Interaction
    {
        // Registered under another name than "Behaviors" so XAML always goes through GetBehaviors,
        // which creates the collection for the element on first use.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
