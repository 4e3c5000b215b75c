/*
 * Dispatches a command line to one of the registered commands. The first argument either picks a
 * command by name or alias or asks for help. The remaining arguments are sorted into unnamed
 * parameters, named parameters and flags, and each name is checked against what the command
 * declares. A command runs only after all its arguments pass and the current Windows user holds
 * its required role, and its return value becomes the exit code. An unknown command, a refused
 * argument, a missing role and an exception each print a message and return -1, so the exit code
 * cannot tell them apart.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// Picks a command by the first argument, splits the rest into unnamed parameters, named
    /// parameters (-name=value) and flags (-name), and runs it.
    /// </summary>
    public class CLIEngine
    {
        private string exeName;
        /// <summary>
        /// FindCommand searches this list in order, so when two commands share a name or alias the
        /// earlier one wins; callers fill it through Commands.
        /// </summary>
        private List<CLICommand> commands = new List<CLICommand>();

        public CLIEngine(string exeName)
        {
            this.exeName = exeName;
        }

        /// <summary>
        /// Gets the commands the engine can dispatch.
        /// </summary>
        public List<CLICommand> Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// Runs the command that the arguments name, or the help.
        /// </summary>
        /// <returns>The result of the command, or -1 when it could not run or threw.</returns>
        public int Execute(string[] args)
        {
            // These help words are compared case-sensitively, unlike command names, so "HELP" is
            // looked up as a command and reported unknown unless a command is named that way.
            if (args.Length == 0 || args[0] == "help" || args[0] == "?")
            {
                if (args.Length < 2)
                {
                    WriteCommandList();
                    return CLIConstants.SUCCESS_CODE;
                }
                CLICommand helpCommand = FindCommand(args[1]);
                if (helpCommand == null)
                {
                    return WriteUnknownCommand(args[1]);
                }
                WriteCommandHelp(helpCommand);
                return CLIConstants.SUCCESS_CODE;
            }

            CLICommand command = FindCommand(args[0]);
            if (command == null)
            {
                return WriteUnknownCommand(args[0]);
            }

            List<string> unnamedParameters = new List<string>();
            Dictionary<string, string> namedParameters = new Dictionary<string, string>();
            List<string> flags = new List<string>();
            // Index 0 holds the command word as typed, as CLICommand.Execute expects, so the
            // command's own positional arguments start at index 1.
            unnamedParameters.Add(args[0]);
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                // A lone "-" or any word not starting with a dash stays positional; any other
                // dashed word must be a declared flag or named parameter, so a value such as "-5"
                // is refused.
                if (arg.Length < 2 || arg[0] != '-')
                {
                    unnamedParameters.Add(arg);
                    continue;
                }
                string body = arg.Substring(1);
                // The first '=' splits name from value: "-x=a=b" gives name "x" and value "a=b".
                // In "-=a" the '=' is at index 0, which is not above 0, so the whole body "=a" is
                // checked as a flag.
                int equals = body.IndexOf('=');
                if (equals > 0)
                {
                    string name = body.Substring(0, equals);
                    if (!DeclaresNamedParameter(command, name))
                    {
                        return WriteRefusal(command, string.Format("Unknown named parameter \"{0}\".", arg));
                    }
                    // Keyed by the name as typed, so -xpath and -x land under different keys, and
                    // a repeated name keeps only its last value.
                    namedParameters[name] = body.Substring(equals + 1);
                }
                else
                {
                    if (!DeclaresFlag(command, body))
                    {
                        return WriteRefusal(command, string.Format("Unknown flag \"{0}\".", arg));
                    }
                    flags.Add(body);
                }
            }

            // The role is checked only after every argument is accepted, so bad arguments are
            // reported before a missing role.
            WindowsBuiltInRole role = command.RequiredExecutionLevel;
            if (role != default(WindowsBuiltInRole) && !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(role))
            {
                Console.WriteLine("{0} must be run by a user in the {1} role.", command.Name, role);
                return -1;
            }

            try
            {
                return command.Execute(unnamedParameters, namedParameters, flags);
            }
            catch (Exception ex)
            {
                // Any exception is reported here, including the CLI exception types, but only its
                // message and one level of inner message are printed.
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null)
                {
                    Console.WriteLine(ex.InnerException.Message);
                }
                return -1;
            }
        }

        /// <summary>
        /// Finds a command by name or alias, ignoring case; null when there is none.
        /// </summary>
        private CLICommand FindCommand(string word)
        {
            foreach (CLICommand command in commands)
            {
                // The comparison is ordinal and ignores case, so "QXP" finds a command aliased
                // "qxp".
                if (string.Equals(command.Name, word, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(command.Alias, word, StringComparison.OrdinalIgnoreCase))
                {
                    return command;
                }
            }
            return null;
        }

        private static bool DeclaresFlag(CLICommand command, string name)
        {
            foreach (CLIFlag flag in command.Flags)
            {
                // The match is exact and case-sensitive, unlike command lookup, so "-T" does not
                // match a flag named "t".
                if (flag.FullName == name || flag.ShortName == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool DeclaresNamedParameter(CLICommand command, string name)
        {
            foreach (CLINamedParameter parameter in command.NamedParameters)
            {
                if (parameter.Name == name || parameter.ShortName == name)
                {
                    return true;
                }
            }
            return false;
        }

        private int WriteUnknownCommand(string word)
        {
            Console.WriteLine("Unknown command \"{0}\".", word);
            WriteCommandList();
            return -1;
        }

        private int WriteRefusal(CLICommand command, string message)
        {
            Console.WriteLine(message);
            Console.WriteLine("Usage: {0} {1}", exeName, command.Usage);
            return -1;
        }

        private void WriteCommandList()
        {
            Console.WriteLine("Usage: {0} <command> [parameters]", exeName);
            Console.WriteLine("       {0} help <command>", exeName);
            Console.WriteLine();
            foreach (CLICommand command in commands)
            {
                // The name is padded to 34 characters and the alias to 6, both left-aligned, so
                // summaries line up unless a name or alias is longer.
                Console.WriteLine("  {0,-34} {1,-6} {2}", command.Name, command.Alias, command.HelpSummary);
            }
        }

        private void WriteCommandHelp(CLICommand command)
        {
            Console.WriteLine("{0} ({1}): {2}", command.Name, command.Alias, command.HelpSummary);
            Console.WriteLine("Usage: {0} {1}", exeName, command.Usage);
            if (!string.IsNullOrEmpty(command.Notes))
            {
                Console.WriteLine(command.Notes);
            }
            foreach (CLIFlag flag in command.Flags)
            {
                Console.WriteLine("  -{0}, -{1}: {2}", flag.FullName, flag.ShortName, flag.Description);
            }
            foreach (CLINamedParameter parameter in command.NamedParameters)
            {
                Console.WriteLine("  -{0}=value, -{1}=value: {2}", parameter.Name, parameter.ShortName, parameter.Description);
            }
            foreach (CLIUnnamedParameter parameter in command.UnNamedParameters)
            {
                Console.WriteLine("  <{0}>: {1}", parameter.Name, parameter.Description);
            }
        }
    }
}
