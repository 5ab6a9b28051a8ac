/*
 * Keeps one process-wide table from command id to command object. FindCommand returns null for an
 * id that was never added.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// The application's command table, by command id.
    /// </summary>
    public static class CommandManager
    {
        static readonly Dictionary<string, object> s_commands = new Dictionary<string, object>();

        public static void AddCommand(string id, object command)
        {
            // Assigns through the indexer rather than calling Add, so registering an id again
            // replaces the old command instead of throwing.
            s_commands[id] = command;
        }

        public static object FindCommand(string id)
        {
            s_commands.TryGetValue(id, out var command);
            return command;
        }
    }
}
