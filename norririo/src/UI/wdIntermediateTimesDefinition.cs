namespace norririo.UI
{
    /// <summary>
    /// The intermediate-times definition window that event settings open (Event set before
    /// ShowDialog); the layout and logic are those of wdIntermediateTimesDefinition_OBSOLETE.
    /// </summary>
    public class wdIntermediateTimesDefinition : wdIntermediateTimesDefinition_OBSOLETE
    {
    }
}
