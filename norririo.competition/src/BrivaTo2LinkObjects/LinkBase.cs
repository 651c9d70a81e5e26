/*
 * Local subtype of the link-object base, adding no members.
 */
namespace norririo.competition.BrivaTo2LinkObjects
{
    public class LinkBase : BrivaTo2.LinkObjects.LinkBase
    {

    }
}
