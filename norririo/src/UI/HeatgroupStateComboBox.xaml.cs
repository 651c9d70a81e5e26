/*
 * Code-behind for a combo box derived from EnumComboBox; its constructor only loads the
 * XAML-defined component.
 */
using System.Windows;
using System.Windows.Controls;

using norririo.resources.Controls;

namespace norririo.UI
{
	/// <summary>
	/// Interaction logic for HeatgroupStateComboBox.xaml
	/// </summary>
	public partial class HeatgroupStateComboBox : EnumComboBox
	{
		public HeatgroupStateComboBox()
		{
			this.InitializeComponent();
		}
	}
}
