/*
 * Three file kinds: Update, Fotofinish and Screenshot, implicit ordinals 0 to 2.
 */
namespace norririo.asynccomm {
    public enum FileType {
        Update,
        Fotofinish,
        Screenshot
    }
}
