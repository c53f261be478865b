/*
 * Declares a callback that receives two strings, a command and an object.
 */
namespace CommandDelegates
{
    internal delegate void CommandHandler(string cmd, string obj);
}
