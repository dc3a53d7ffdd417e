/*
 * Lists the three chat modes: talk, shout and whisper.
 */
namespace Zaltatro
{
    public enum ChatType
    {
        TALK,
        SHOUT,
        WHISPER
    }
}
