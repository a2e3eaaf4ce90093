/*
 * Caret side relative to a character: none, left or right.
 */
namespace TMPro {
    public enum CaretPosition {
        None = 0,
        Left = 1,
        Right = 2,
    }
}
