namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// Tab of the BradaTro portal in the main window (which only creates and shows it).
    /// </summary>
    public partial class ucBradaTroUpDown : ucNorririoBase
    {
        public ucBradaTroUpDown()
        {
            InitializeComponent();
        }
    }
}
