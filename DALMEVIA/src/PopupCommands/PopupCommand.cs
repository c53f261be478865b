/*
 * Holds a command string and its argument, set once by the constructor and read back through CMD
 * and ARG.
 */
namespace PopupCommands {
    internal class PopupCommand {
        private string command;
        private string argument;

        internal PopupCommand(string command, string argument) {
            this.command = command;
            this.argument = argument;
        }

        internal string CMD {
            get {
                return command;
            }
        }

        internal string ARG {
            get {
                return argument;
            }
        }
    }
}
