/*
 * Window code-behind whose constructor only loads its XAML-defined content.
 */
namespace norririo.SmallControls;


public partial class wdLogDisplay
{
    public wdLogDisplay()
    {
        InitializeComponent();
    }
}
