using KitManagement.Core;
using System;
using System.Security.Principal;
using System.Collections.Generic;
using CLI.Core;

namespace KM
{
    /// <summary>
    /// A command that disables the current toolset in your environment
    /// </summary>
    class DisableKitCommand : CLICommand
    {
        #region Static Fields
        /// <summary>
        /// Shared by every call of Execute on this class; it is only assigned when the
        /// output-to-file flag is present, so it is only touched in that case.
        /// </summary>
        private static FileWriter fw;
        #endregion
        #region Properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "DisableKit"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Disables the current kit-type"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "dk"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "DisableKit [-t] [-p] [-e]"; }
        }

        /// <summary>
        /// Gets the list of named flags.  Named flags are flags that are passed to the command
        /// in a form like /SomeFlag.  They are not required, and may or may not have
        /// a parameter.
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                // Execute reads these flags by position (0 Toolset, 1 Platform, 2 Testset, 3 Verbose,
                // 4 OutputToFile), so inserting or reordering entries changes which flag each check
                // tests.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("Toolset", "t", "Sets current BREW MP Toolset."));
                cliFlags.Add(new CLIFlag("Platform", "p", "Sets current BREW MP Platform."));
                cliFlags.Add(new CLIFlag("Testset", "e", "Sets current BREW MP Testset."));
                cliFlags.Add(new CLIFlag("Verbose", "v", "Outputs detailed message"));
                // Index 4 is the output-to-file switch that Execute checks first.
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder KM under user's application data folder."));
                return cliFlags.ToArray();
            }
        }

        /// <summary>
        /// Gets the list of windows builtin roles that are needed for this command.
        /// </summary>
        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }

        /// <summary>
        ///  Gets the list of the unnamed paramters, that are passed to the command.  They are 
        ///  required to be entered in the order in which they appear
        /// </summary>
        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                // No positional arguments are accepted; the returned array is always empty.
                List<CLIUnnamedParameter> unnamedParameters = new List<CLIUnnamedParameter>();
                return unnamedParameters.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// This function is used to process the command provided by the user and take
        /// the appropriate action for this specific command.
        /// </summary>
        /// <example>
        /// <![CDATA[
        /// DisableKit -t
        /// ]]>
        /// </example>
        /// <param name="unnamedParameters">
        /// unnamedParameters is an array of strings that were provided as the command line parameters, 
        /// which have no name and not proceeded by a flag.
        /// </param>
        /// <param name="namedParmaeters">
        /// namedParmaeters is a dictionary collection where the key is the name of the flag. We use Cmdline styles flags.
        /// So a param with a key of S, is passed in as "/S" on the command line.  Any parameter that is passed needs
        /// to have a matching key in this dictionary or we will generate an error, letting the user know that they
        /// typed something wrong.
        /// </param>
        /// <param name="flags">
        /// flags are passed into the command by using "/FlagName".  The command processor only removes the "/" to
        /// get the FlagName.
        /// </param>
        /// <returns>
        /// Returns 0 for success, -1 for failure
        /// </returns>
        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
        {
            // The file is opened before any kit work, so the output file is created and stamped
            // even if disabling fails.
            bool bwriteToFile = false;
            // Either the full name or the short name turns file output on; the check reads
            // Flags[4], which is the OutputToFile entry.
            if (flags.Contains(this.Flags[4].FullName) || flags.Contains(this.Flags[4].ShortName))
            {
                bwriteToFile = true;
                fw = new FileWriter();
            }
            // INVALID is passed on to KitManager.Disable unchanged when no kit-type flag is given.
            KitRequestEnum whichKit = KitRequestEnum.INVALID;
            if (flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                whichKit = KitRequestEnum.Toolset;
            }
            // The checks run in order Toolset, Platform, Testset and each one overwrites the last,
            // so with several flags the later one wins; for example -t -e disables the Testset.
            if (flags.Contains(this.Flags[1].FullName) || flags.Contains(this.Flags[1].ShortName))
            {
                whichKit = KitRequestEnum.Platform;
            }
            if (flags.Contains(this.Flags[2].FullName) || flags.Contains(this.Flags[2].ShortName))
            {
                whichKit = KitRequestEnum.Testset;
            }
            if (flags.Contains(this.Flags[3].FullName) || flags.Contains(this.Flags[3].ShortName))
            {
                KitManager.MessageAvailable += KitManager_MessageAvailable;
            }
            // Only ToolsetInstructionException and ApplicationException are caught here; any other
            // exception leaves Execute without writing an error code or closing the file.
            try
            {
                KitManager.Disable(whichKit);
            }
            catch (ToolsetInstructionException toolsetInstructionException)
            {
                // In file mode the messages go only to the file and nothing is printed to the
                // console.
                if (bwriteToFile == true)
                {
                    fw.WriteOneLine("Unable to disable current toolset.");
                    fw.WriteOneLine(toolsetInstructionException.Message);
                    // The inner exception is written in full with its stack trace, and only when
                    // one exists.
                    if (toolsetInstructionException.InnerException != null)
                    {
                        fw.WriteOneLine(toolsetInstructionException.InnerException.ToString());
                    }
                }
                else
                {
                    Console.WriteLine("Unable to disable current toolset.");
                    Console.WriteLine(toolsetInstructionException.Message);
                    if (toolsetInstructionException.InnerException != null)
                    {
                        Console.WriteLine(toolsetInstructionException.InnerException.ToString());
                    }
                }
                // WriteErrorCode has to come before Close, because Close flushes the buffered text
                // and the error code is part of that text.
                if (bwriteToFile == true)
                {
                    fw.WriteErrorCode(-1);
                    fw.Close();
                }
                return -1;
            }
            catch (ApplicationException applicationException)
            {
                if (bwriteToFile == true)
                {
                    fw.WriteOneLine("Unable to disable current toolset");
                    fw.WriteOneLine(applicationException.Message);
                }
                else
                {
                    Console.WriteLine("Unable to disable current toolset");
                    Console.WriteLine(applicationException.Message);
                }
                if (bwriteToFile == true)
                {
                    fw.WriteErrorCode(-1);
                    fw.Close();
                }
                return -1;
            }
            // On success the file gets only the header, an empty Output field and the success
            // code.
            if (bwriteToFile == true)
            {
                fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                fw.Close();
            }
            return CLIConstants.SUCCESS_CODE;
        }

        /// <summary>
        /// Event handler for messages made available by the kit manager.
        /// </summary>
        /// <param name="e">e is the event arguments, that contain the string that is provided as a message.</param>
        private void KitManager_MessageAvailable(GenericMessageEventArgs e)
        {
            Console.WriteLine(e.Message);
        }


    }
    #region File Writer
    /// <summary>
    /// Buffers the whole result as one quoted, comma-separated "Output" field followed by an "Error
    /// code" line, and writes it to the file only on Close. The layout is kept this way because the
    /// GUI parses this file.
    /// </summary>
    class FileWriter
    {
        #region Fields
        string fileToWrite;
        string pathToWrite;
        string TextToWrite;
        
        string fullPath;
        System.IO.TextWriter tw;
        #endregion
        #region Constructor
        /// <summary>
        /// Order matters: GetPathToWrite sets fullPath, which the StreamWriter needs, and it
        /// creates the folder before the file is opened. A new instance overwrites any earlier file
        /// of the same name.
        /// </summary>
        public FileWriter()
        {
            fileToWrite = "KitMgr.txt";
            TextToWrite = "";
            GetPathToWrite();
            tw = new System.IO.StreamWriter(fullPath);
            // The time stamp goes straight to the stream, so it always comes before the buffered
            // text that Close writes.
            tw.WriteLine("Time stamp:{0}", DateTime.Now);
            WriteTextStart();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Gets the path to write to and combine it with a file name. This should be where write permissions should be
        /// true for non-admin users.
        /// </summary>
        private void GetPathToWrite()
        {
            // The folder sits under the roaming application data folder of the user running the
            // command, not under a machine-wide location.
            pathToWrite = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\KitMgr";

            fullPath = System.IO.Path.Combine(pathToWrite, fileToWrite);
            try
            {
                if (System.IO.Directory.Exists(pathToWrite) == false)
                {
                    System.IO.Directory.CreateDirectory(pathToWrite);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }
        /// <summary>
        /// Writes the beggining text to the string so that GUI can parse the whole string. Also, writes the exit code at the end. 
        /// </summary>
        private void WriteTextStart()
        {
            // Opens the quote that WriteTextEnd closes. Because of this the buffer is never empty,
            // so the last-character check in WriteTextEnd is always safe.
            TextToWrite += "Output:\"";
        }
        /// <summary>
        /// Drops the comma left by the last entry and closes the quote. For example, after entries
        /// "a" and "b" the buffer is Output:"a,b," and becomes Output:"a,b" plus a newline. With no
        /// entries it becomes Output:"".
        /// </summary>
        private void WriteTextEnd()
        {
            //check if we need to remove the comma first
            if (TextToWrite[TextToWrite.Length - 1].Equals(','))
            {
                TextToWrite = TextToWrite.Remove(TextToWrite.Length - 1, 1);
            }
            TextToWrite = TextToWrite + "\"" + System.Environment.NewLine;
        }
        /// <summary>
        /// Write a full line of text
        /// </summary>
        /// <param name="text"></param>
        public void WriteOneLine(string text)
        {
            // Every entry ends with a comma as a separator, and WriteTextEnd removes the final
            // one. A comma or quote inside the text is not escaped.
            TextToWrite += text + ",";
        }
        /// <summary>
        /// Write the exit code
        /// </summary>
        /// <param name="code"></param>
        public void WriteErrorCode(int code)
        {
            WriteTextEnd();
            // The "\n" here is a bare line feed, unlike the Environment.NewLine that WriteTextEnd
            // appends just before it.
            TextToWrite += "\nError code:" + code.ToString();
        }
        /// <summary>
        /// Write specific text based upon the formatStr
        /// </summary>
        /// <param name="formatStr"></param>
        /// <param name="text"></param>
        public void Write(string formatStr, string text)
        {
            // formatStr must contain only the {0} placeholder; any other index makes string.Format
            // throw a FormatException.
            TextToWrite = TextToWrite + string.Format(formatStr, text) + ",";
        }
        /// <summary>
        /// Close the file opened
        /// </summary>
        public void Close()
        {
            // Nothing reaches the file except the time stamp until Close runs; if a command
            // returns without calling Close, the buffered text is lost.
            tw.WriteLine(TextToWrite);
            tw.Close();
        }
        #endregion
    }
    #endregion
}
