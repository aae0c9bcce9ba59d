/*
 * Gives each column that the attached DataGrid auto-generates a cell style whose tooltip binds to
 * the column's own property, so hovering shows the cell value.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace RenmeTra.Skin.Behavior
{
    public class DataGridToolTipBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.AutoGeneratingColumn += DataGrid_AutoGeneratingColumn;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.AutoGeneratingColumn -= DataGrid_AutoGeneratingColumn;
        }

        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // This new style replaces any CellStyle the column had. The binding resolves against
            // each cell's row item.
            e.Column.CellStyle = new Style(typeof(DataGridCell))
            {
                Setters =
                {
                    new Setter(ToolTipService.ToolTipProperty, new Binding(e.PropertyName))
                }
            };
        }
    }
}
