namespace norririo.resources.Printing
{
    /// <summary>
    /// The print layer's static copy of program settings; norririo's Settings.MaximumRbc keeps
    /// RBCMaximum in step.
    /// </summary>
    public static class GenericPrint
    {
        public static int RBCMaximum { get; set; }
    }
}
