/*
 * PivotItem is a row that pairs a time of day with lists of schedule items. CustomBoundColumn is a
 * DataGrid column that shows each cell as a ContentControl. That ContentControl is bound to the
 * column's binding path on the row item and can use a DataTemplate looked up by resource key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;

namespace norririo.UI
{
    public class PivotItem
    {
        public PivotItem()
        {
            Data = new List<List<ScheduleItem>>();
        }

        public TimeSpan Time { get; set; }
        public List<List<ScheduleItem>> Data { get; set; }
    }

    public class CustomBoundColumn : DataGridBoundColumn
    {
        public string TemplateName { get; set; }
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // The cast requires the column's Binding to be a Binding. Only its path is copied, so
            // settings such as Converter or Mode are not carried over, and the row item is set as
            // the explicit source.
            var binding = new Binding(((Binding)Binding).Path.Path) { Source = dataItem };

            var ccontrol = new ContentControl();
            if (!string.IsNullOrEmpty(TemplateName))
            {
                // FindResource searches up from the cell and throws if no resource has that key.
                ccontrol.ContentTemplate = (DataTemplate)cell.FindResource(TemplateName);
            }

            ccontrol.SetBinding(ContentControl.ContentProperty, binding);
            return ccontrol;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            // Edit mode shows the same element as display mode, so the cell has no separate
            // editor.
            return GenerateElement(cell, dataItem);
        }
    }
}
