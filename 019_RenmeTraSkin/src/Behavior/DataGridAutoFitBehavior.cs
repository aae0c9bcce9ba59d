/*
 * Keeps every column of the attached DataGrid at an equal star width so the columns share the
 * grid's width. Widths are reset when the grid loads and again each time its ItemsSource property
 * changes. The ItemsSource change is watched through a property-descriptor value-changed hook,
 * which OnDetaching removes.
 */
using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Behavior
{
    /// <summary>
    /// DataGrid 自变宽度行为
    /// </summary>

    public class DataGridAutoFitBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Loaded += AssociatedObject_Loaded;

            // 监听 ItemsSource 的变化
            DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid))
                              .AddValueChanged(this.AssociatedObject, OnItemsSourceChanged);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
            // Removing the value-changed handler here drops the descriptor's link from the grid
            // back to this behavior.
            DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid))
                              .RemoveValueChanged(this.AssociatedObject, OnItemsSourceChanged);
        }

        private void OnItemsSourceChanged(object sender, System.EventArgs e)
        {
            this.AssociatedObject_Loaded(sender, e);
        }

        private void AssociatedObject_Loaded(object sender, System.EventArgs e)
        {
            foreach (var column in this.AssociatedObject.Columns)
            {
                // A star value of 1 on each column gives each an equal share; with four columns,
                // each takes a quarter.
                column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
        }
    }
}
