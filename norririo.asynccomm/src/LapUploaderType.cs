/*
 * Three uploader roles: Main, Backup and Cis, implicit ordinals 0 to 2.
 */
namespace norririo.asynccomm
{
    public enum LapUploaderType
    {
        Main,
        Backup,
        Cis
    }
}
