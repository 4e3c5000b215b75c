using System;
using System.Collections.Generic;
using KitManagement.Core;
using CLI.Core;

namespace KM
{
    /// <summary>
    /// Lists a toolset's optional and default components and their install status, using the named
    /// kit or, if none is given, the default one.
    /// </summary>
    class GetKitComponentsCommand : CLICommand
    {
        /// <summary>
        /// Global variables
        /// </summary>
        #region Static Fields
        private static FileWriter fw;
        #endregion
        public GetKitComponentsCommand()
        {
           
        }
        #region Properties
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <example>
        ///  GetKitComponents [Kit ID] [tofile]
        /// </example>
        public override string Name
        {
            get { return "GetKitComponents"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gco"; }
        }

        /// <summary>
        /// Gets additional notes relevant for this command (if any).  Used in HeupCommand to display the
        /// help about a single command.
        /// </summary>
        public override string Notes
        {
            get
            {
                return "If no kit is specified, the current kit will be used";
            }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Displays all of the components of the specified kit including installation status"; }
        }
     
        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "GetKitComponents "; }
        }
    
        /// <summary>
        /// Gets the list of the unnamed paramters, that are passed to the command.  They are 
        /// required to be entered in the order in which they appear
        /// </summary>
        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                // Two unnamed parameters are declared, with empty names and descriptions.
                List<CLIUnnamedParameter> unnamedParameters = new List<CLIUnnamedParameter>();
                unnamedParameters.Add(new CLIUnnamedParameter("", ""));
                unnamedParameters.Add(new CLIUnnamedParameter("", ""));
                return unnamedParameters.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// This function is used to process the command provided by the user and take 
        /// the appropriate action for this specific command.
        /// </summary>
        /// <param name="unnamedParameters">
        /// unnamedParameters is an array of strings that where provided as the command line parameters, 
        /// which have no name and not proceeded by a flag.
        /// </param>
        /// <param name="namedParmaeters">
        /// namedParmaeters is a dictionary collection where the key is the name of the flag.
        /// </param>
        /// <param name="flags">
        /// flags are the command line parameters that are 0 length, and are proceeded by a key.
        /// </param>
        /// <returns>
        /// Returns 0 for success, 1 for failure.
        /// </returns>
        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
        {
            // Stays empty until a kit name is found; the empty check below relies on that.
            string kitToUse = "";
            // Goes right after the kit name in the header. It becomes " (current):" only when the
            // default toolset is used.
            string headerSuffix = ":";
            //We need to see if the user typed in tofile as the last parameter. This will determine how we are going to process and write our file.
            var shouldWriteToFile = string.Equals(unnamedParameters[unnamedParameters.Count - 1].ToLower(), "tofile");
            bool hasAKit = false;
            //if they didn't specify a kit, then use the current kit.
            if (!shouldWriteToFile && unnamedParameters.Count == 2)
            {
                hasAKit = true;
            }
            if (shouldWriteToFile && unnamedParameters.Count == 3)
            {
                hasAKit = true;
            }
            if (shouldWriteToFile)
            {
                // Opened before the lookup, so every return path from here on has to call
                // WriteErrorCode and then Close.
                fw = new FileWriter();
            }
            if (!hasAKit)
            {
                // The cast assumes GetKits returns a Toolset[] for the Toolset request; any other
                // array type throws an InvalidCastException here, outside the try.
                Toolset[] allToolsets = ((Toolset[])KitManager.GetKits(KitRequestEnum.Toolset));
                foreach (Toolset t in allToolsets)
                {
                    if (t.IsDefault)
                    {
                        kitToUse = t.Name;
                        headerSuffix = " (current):";
                        break;
                    }
                }
                if (string.IsNullOrEmpty(kitToUse))
                {
                    if (shouldWriteToFile)
                    {
                        fw.WriteOneLine("No toolset specified and no default toolset found.");
                        fw.WriteErrorCode(1);
                        fw.Close();
                    }
                    else
                    {
                        Console.WriteLine("No toolset specified and no default toolset found.");
                    }
                    // Failure here is 1, not the -1 used by the other commands.
                    return 1;
                }
            }
            else
            {
                //The second to the last unnamedParameters is our first input for the kitName when writing to a file.
                //so it'll be < gco kitName tofile >
                if (shouldWriteToFile)
                {
                    // With "tofile" the kit name is the second-to-last entry, for example in < gco
                    // kitName tofile >.
                    kitToUse = unnamedParameters[unnamedParameters.Count - 2];
                }
                //otherwise the user typed in < gco kitName >
                else
                {
                    kitToUse = unnamedParameters[unnamedParameters.Count - 1];
                }
               
                
            }
            try
            {
                // The cast is inside the try, so a failed lookup or a wrong type lands in the
                // catch below.
                Toolset t = (Toolset) KitManager.GetKit(KitRequestEnum.Toolset, kitToUse);
                IEnumerable<ToolsetComponent> optionalComponents = t.OptionalComponents;
                if (shouldWriteToFile)
                {
                    fw.WriteOneLine("Components for toolset " + kitToUse + headerSuffix);
                }
                else
                {
                    Console.WriteLine("Components for toolset {0}{1}", kitToUse, headerSuffix);
                }
                // The widest optional name sets the padding. For example, with names "ab" and
                // "abcd" the format is "{0,-4} (installed)", so both status markers line up.
                int maxLengthOpt = 0;
                foreach (ToolsetComponent oc in optionalComponents)
                {
                    maxLengthOpt = Math.Max(maxLengthOpt, oc.Name.Length);
                }
                if (shouldWriteToFile)
                {
                    fw.WriteOneLine(" ");
                    fw.WriteOneLine("Optional Components:");
                    fw.WriteOneLine(" ");
                }
                else
                {
                    Console.WriteLine("\nOptional Components:\n");
                }
                foreach (ToolsetComponent oc in optionalComponents)
                {
                    // A null IsInstalled counts as not installed.
                    if (oc.IsInstalled ?? false)
                    {
                        if (shouldWriteToFile)
                        {
                            // In file mode this format adds a trailing "\n", but the
                            // default-component branch below does not.
                            var formatStr = "{0,-" + maxLengthOpt.ToString() + "} (installed)\n";
                            fw.Write(formatStr, oc.Name);
                        }
                        else
                        {
                            var formatStr = "{0,-" + maxLengthOpt.ToString() + "} (installed)";
                            Console.WriteLine(formatStr, oc.Name);
                        }
                    }
                    else
                    {
                        if (shouldWriteToFile)
                        {
                            fw.WriteOneLine(oc.Name);
                        }
                        else
                        {
                            Console.WriteLine(oc.Name);
                        }
                    }
                }
                IEnumerable<ToolsetComponent> defaultComponents = t.DefaultComponents;
                // Reset so the default section is padded only to the widest default name.
                maxLengthOpt = 0;
                foreach (ToolsetComponent dc in defaultComponents)
                {
                    maxLengthOpt = Math.Max(maxLengthOpt, dc.Name.Length);
                }
                if (shouldWriteToFile)
                {
                    fw.WriteOneLine(" ");
                    fw.WriteOneLine(" ");
                    fw.WriteOneLine("Default Components:");
                    fw.WriteOneLine(" ");
                }
                else
                {
                    Console.WriteLine("\n\nDefault Components:\n");
                }
                foreach (ToolsetComponent dc in defaultComponents)
                {
                    if (dc.IsInstalled ?? false)
                    {
                        if (shouldWriteToFile)
                        {
                            var formatStr = "{0,-" + maxLengthOpt.ToString() + "} (installed)";
                            fw.Write(formatStr, dc.Name);
                        }
                        else
                        {
                            var formatStr = "{0,-" + maxLengthOpt.ToString() + "} (installed)";
                            Console.WriteLine(formatStr, dc.Name);
                        }
                    }
                    else
                    {
                        if (shouldWriteToFile)
                        {
                            fw.WriteOneLine(dc.Name);
                        }
                        else
                        {
                            Console.WriteLine(dc.Name);
                        }
                    }
                }
                if (shouldWriteToFile)
                {
                    fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                    fw.Close();
                }
                return CLIConstants.SUCCESS_CODE;
            }
            catch (Exception kitMgrException)
            {
                if (shouldWriteToFile)
                {
                    fw.WriteOneLine(kitMgrException.Message);
                }
                else
                {
                    Console.WriteLine(kitMgrException.Message);
                }
            }
            if (shouldWriteToFile)
            {
                fw.WriteOneLine("Did not find toolset with ID " + kitToUse);
                fw.WriteErrorCode(1);
                fw.Close();
            }
            else
            {
                Console.WriteLine("Did not find toolset with ID {0}", kitToUse);
            }
            return 1;
        }
    }
}
