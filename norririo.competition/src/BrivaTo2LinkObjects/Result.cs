/*
 * Local subtype of the link-object result; AutoMapping maps both directions.
 */
namespace norririo.competition.BrivaTo2LinkObjects
{
    public class Result : BrivaTo2.LinkObjects.Result
    {
    }
}
