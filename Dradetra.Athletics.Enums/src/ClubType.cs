/*
 * Enumerates five club kinds, each pinned to an explicit integer value from zero to four.
 */
namespace Dradetra.Athletics.Enums
{

  public enum ClubType
    { 
      Stammverein =0,
      Startgemeinschaft =1,
      Lg =2,
      Ort =3,
      Sonstige =4
    }
}
