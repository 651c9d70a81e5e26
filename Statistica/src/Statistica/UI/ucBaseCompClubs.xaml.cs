namespace Statistica.UI
{
    /// <summary>
    /// Base data panel: the athletes and the clubs of the current performance list as tabs.
    /// </summary>
    public partial class ucBaseCompClubs : ucPerformanceBase
    {
        public ucBaseCompClubs()
        {
            InitializeComponent();
        }
    }
}
