/*
 * Local subtype of the link-object Returnbeat, adding no members.
 */
namespace norririo.competition.BrivaTo2LinkObjects
{
    public class Returnbeat : BrivaTo2.LinkObjects.Returnbeat
    {
    }
}
