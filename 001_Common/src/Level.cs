/*
 * Message levels; MessageHelper shows boxes for every value except NONE.
 */
namespace Common
{
    public enum Level
    {
        INFO,
        TRACE,
        DEBUG,
        ERROR,
        NONE
    }
}
