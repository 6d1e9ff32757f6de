// Stand-in for the DSharpPlus Discord library: the command framework. Registers the methods
// marked [Command("name")] and runs them for messages that start with a prefix.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using DSharpPlus.CommandsNext.Attributes;
using DSharpPlus.Entities;

namespace DSharpPlus.CommandsNext
{
    /// <summary>
    /// Only StringPrefixes is read in this stub: EnableMentionPrefix, EnableDms and
    /// EnableDefaultHelp change nothing, unlike DSharpPlus, where EnableDefaultHelp registers a
    /// built-in help command.
    /// </summary>
    public class CommandsNextConfiguration
    {
        public IEnumerable<string> StringPrefixes { get; set; }
        public bool EnableMentionPrefix { get; set; }
        public bool EnableDms { get; set; }
        public bool EnableDefaultHelp { get; set; }
    }

    public static class ExtensionMethods
    {
        public static CommandsNextExtension UseCommandsNext(this DiscordClient client, CommandsNextConfiguration configuration)
        {
            client.CommandsNext = new CommandsNextExtension(configuration);
            return client.CommandsNext;
        }
    }

    public abstract class BaseCommandModule
    {
    }

    public class CommandContext
    {
        internal CommandContext(DiscordChannel channel, DiscordMember member)
        {
            Channel = channel;
            Member = member;
        }

        public DiscordChannel Channel { get; }
        public DiscordUser User => Member;
        public DiscordMember Member { get; }
    }

    public class CommandsNextExtension
    {
        private readonly CommandsNextConfiguration configuration;
        private readonly Dictionary<string, (BaseCommandModule Module, MethodInfo Method)> commands =
            new Dictionary<string, (BaseCommandModule, MethodInfo)>(StringComparer.OrdinalIgnoreCase);

        internal CommandsNextExtension(CommandsNextConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Creates the module once and registers each of its methods marked [Command].
        /// </summary>
        public void RegisterCommands<T>() where T : BaseCommandModule, new()
        {
            var module = new T();
            foreach (var method in typeof(T).GetMethods())
            {
                var attribute = method.GetCustomAttribute<CommandAttribute>();
                if (attribute != null)
                    commands[attribute.Name] = (module, method);
            }
        }

        internal async Task HandleMessageAsync(DiscordChannel channel, DiscordMember member, string content)
        {
            string prefix = configuration.StringPrefixes?.FirstOrDefault(p => !string.IsNullOrEmpty(p) && content.StartsWith(p, StringComparison.Ordinal));
            if (prefix == null)
                return;

            var words = SplitArguments(content.Substring(prefix.Length));
            if (words.Count == 0 || !commands.TryGetValue(words[0], out var command))
            {
                // An unknown command, a wrong argument count, an unconvertible argument or an
                // exception from the command is only written to the console here, whereas
                // DSharpPlus reports command failures through its CommandErrored event.
                Console.WriteLine($"Unknown command: {(words.Count == 0 ? "" : words[0])}");
                return;
            }

            var parameters = command.Method.GetParameters();
            if (parameters.Length != words.Count)
            {
                Console.WriteLine($"Command {words[0]} takes {parameters.Length - 1} argument(s), {words.Count - 1} given.");
                return;
            }

            var arguments = new object[parameters.Length];
            arguments[0] = new CommandContext(channel, member);
            for (int i = 1; i < parameters.Length; i++)
            {
                try
                {
                    arguments[i] = Convert.ChangeType(words[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
                {
                    Console.WriteLine($"Command {words[0]}: '{words[i]}' is not a valid {parameters[i].ParameterType.Name} for {parameters[i].Name}.");
                    return;
                }
            }

            try
            {
                await (Task)command.Method.Invoke(command.Module, arguments);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Command {words[0]} failed: {ex.GetBaseException().Message}");
            }
        }

        /// <summary>
        /// Splits on white space; a "double-quoted part" stays one argument.
        /// </summary>
        private static List<string> SplitArguments(string text)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, inWord = false;
            foreach (char c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    inWord = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (inWord)
                        words.Add(current.ToString());
                    current.Clear();
                    inWord = false;
                }
                else
                {
                    current.Append(c);
                    inWord = true;
                }
            }
            if (inWord)
                words.Add(current.ToString());
            return words;
        }
    }
}

namespace DSharpPlus.CommandsNext.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
