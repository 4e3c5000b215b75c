/*
 * Handles the SetCurrentKit command. Execute turns the type flags into one KitRequestEnum and then
 * picks a kit in one of two ways. With a name, it looks the kit up through KitManager.GetKit.
 * Without a name, it keeps an existing default found by FindDefaultKit, or else takes the first
 * kit that KitManager.GetKits returns for that type. The chosen object is cast to Toolset,
 * Platform or Testset by the same kit type and its MakeDefault is called. Each outcome is passed
 * to OutputHelper.WriteResults with the code that Execute returns: CLIConstants.SUCCESS_CODE or
 * -1.
 */
using System.Collections.Generic;
using System.Security.Principal;

using CLI.Core;
using KitManagement.Core;
using System;

/* Sets the default kit given kit type and optionally the kit name.
 * If kit name is not specified, then return the current default
 * kit if it exists (returning success). Otherwise set the default
 * kit to the first one of the specified kit type.
 *
 * The return value from this command is the CLI way of 
 * indicating overall success (0) or failure (-1).
 */


namespace KM
{
    /// <summary>
    /// Holds no fields, so each Execute call reads kit state from KitManager afresh and keeps
    /// nothing between runs.
    /// </summary>
    class SetCurrentKitCommand : CLICommand
    {
        public override string Alias
        {
            get { return "sck"; }
        }

        public override string HelpSummary
        {
            get { return "Sets the default for a specified kit-type"; }
        }

        public override string Name
        {
            get { return "SetCurrentKit"; }
        }

        public override string Usage
        {
            // Execute also accepts -o, and of -t, -p and -e it honours only the last one given.
            get { return "SetCurrentKit [-t] [-p] [-e] <Kit Name>"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unnamedParameters
                    = new List<CLIUnnamedParameter>();

                // Only one unnamed parameter is declared, but Execute reads the kit name from
                // index 1 of unnamedArgs.
                unnamedParameters.Add(new CLIUnnamedParameter("Kit Name",
                    "The name of the kit to set as the default."));

                return unnamedParameters.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                System.Text.StringBuilder notes = new System.Text.StringBuilder();

                notes.Append("If no kit is specified AND no existing default ");
                notes.Append("exists, the first kit found will become the new ");
                notes.Append("default. If a default does exist and no kit is ");
                notes.Append("specified, the default is left unchanged.");
                notes.AppendLine();

                notes.Append("If a kit is specified, a match is first attempted ");
                notes.Append("based on kit name. If no matching kit is found ");
                notes.Append("the value supplied is treated as a directory name. If the ");
                notes.Append("specified value does not correspond with a valid kit, ");
                notes.Append("the operation fails.");

                return notes.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();
                // Execute tests both the long and the short name of each flag, so renaming one
                // here must be matched in its flags.Contains checks.
                flags.Add(new CLIFlag("Toolset", "t", "Sets current BREW MP Toolset."));
                flags.Add(new CLIFlag("Platform", "p", "Sets current BREW MP Platform."));
                flags.Add(new CLIFlag("Testset", "e", "Sets current BREW MP Testset."));
                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
                return flags.ToArray();
            }
        }

        public override int Execute(
            List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags)
        {
            // The result is passed unchanged to every OutputHelper.WriteResults call below, on
            // failure and success paths alike.
            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
                outputToFile = true;

            object kit = null;
            String kitTypeString = String.Empty;
            String kitTarget = String.Empty;

            // The three checks run in order and each overwrites the last, so the last matching
            // flag wins: -t -e gives Testset. With no type flag the value stays NONE, and on the
            // no-name path that ends in the "A kit-type must be specified." failure.
            KitRequestEnum kitType = KitRequestEnum.NONE;
            if (flags.Contains("Toolset") || flags.Contains("t"))
                kitType = KitRequestEnum.Toolset;
            if (flags.Contains("Platform") || flags.Contains("p"))
                kitType = KitRequestEnum.Platform;
            if (flags.Contains("Testset") || flags.Contains("e"))
                kitType = KitRequestEnum.Testset;
            // Captured once for the messages; for NONE it is the text "NONE", since enum ToString
            // yields the member name.
            kitTypeString = kitType.ToString();

            /* If the user provided a kit target name, find the 
             * desired kit. */
            if (unnamedArgs.Count > 1)
            {
                // The name is taken from index 1, not 0. For example, unnamedArgs ["x", "MyKit"]
                // has a count of 2, so kitTarget becomes "MyKit".
                kitTarget = unnamedArgs[1];
                // A null result ends the command with -1 before anything is made default. A found
                // kit goes on to the MakeDefault step with kitTarget still holding the typed text,
                // so the success message echoes what the user entered.
                kit = KitManager.GetKit(kitType, kitTarget);

                if (kit == null)
                {
                    /* The kit was not found, thus return failure */
                    String errorString = string.Format(
                        "Unable to find {0} kit \"{1}\"",
                        kitType, kitTarget);
                    OutputHelper.WriteResults(errorString, 
                        -1, outputToFile);

                    return -1;
                }
            }
            else
            {
                /* The kit was not specified, so the default from which
                 * to operate will be that of the first kit configured.
                 * Therefore, check if there is an existing default and 
                 * if so, return that value. */
                object defaultKit = FindDefaultKit(kitType);

                // Success is reported without changing anything.
                if (defaultKit != null)
                {
                    // FindDefaultKit returns a plain object, so the cast to Kit is needed to read
                    // the name. The name only fills the message; nothing is changed on this path.
                    kitTarget = ((Kit)defaultKit).Name;
                    /* Return the configured default */
                    String cdString = string.Format(
                        "The default {0} is already configured to \"{1}\"",
                        kitTypeString, kitTarget);

                    OutputHelper.WriteResults(cdString, CLIConstants.SUCCESS_CODE, outputToFile);

                    // This early return skips MakeDefault entirely, so repeating the command
                    // without a name leaves an existing default as it is.
                    return CLIConstants.SUCCESS_CODE;
                }
                else
                {
                    /* Determine which is the first kit of this kit-type */
                    Object[] candidates = KitManager.GetKits(kitType);

                    // Each branch casts the whole object[] to one kit array type. That succeeds
                    // only if the array's runtime type is that type or a subtype, and an
                    // InvalidCastException here is outside the try below. For NONE no branch
                    // matches and kit stays null.
                    if (kitType == KitRequestEnum.Toolset)
                    {
                        Toolset[] instances = (Toolset[])candidates;
                        // An empty list counts as failure rather than a no-op, so -1 is returned
                        // and no default is set.
                        if (instances.Length < 1)
                        {
                            String errorString = string.Format(
                                "There are no available {0} to set as the default.",
                                kitTypeString);

                            OutputHelper.WriteResults(errorString,
                                -1, outputToFile);
                            return -1;
                        }

                        // The first element in GetKits order becomes the candidate, and its name
                        // replaces the empty kitTarget for the success message.
                        kit = instances[0];
                        kitTarget = instances[0].Name;
                    }

                    if (kitType == KitRequestEnum.Platform)
                    {
                        // Same first-kit selection as the Toolset branch. Since kitType holds one
                        // value, at most one of these three branches runs.
                        Platform[] instances = (Platform[])candidates;
                        if (instances.Length < 1)
                        {
                            String errorString = string.Format(
                                "There are no available {0} to set as the default.",
                                kitTypeString);

                            OutputHelper.WriteResults(errorString, 
                                -1, outputToFile);
                            return -1;
                        }

                        kit = instances[0];
                        kitTarget = instances[0].Name;
                    }

                    if (kitType == KitRequestEnum.Testset)
                    {
                        // Same first-kit selection again, for testsets. An empty array reports the
                        // "no available" failure with kitTypeString "Testset".
                        Testset[] instances = (Testset[])candidates;
                        if (instances.Length < 1)
                        {
                            String errorString = string.Format(
                                "There are no available {0} to set as the default.",
                                kitTypeString);

                            OutputHelper.WriteResults(errorString,
                                -1, outputToFile);
                            return -1;
                        }

                        kit = instances[0];
                        kitTarget = instances[0].Name;
                    }
                }
            }


            /* With NONE no kit was looked up, so there is nothing to set */
            if (kit == null)
            {
                // A failed named lookup has already returned above. So kit is null here when none
                // of the type branches on the no-name path matched, that is, when no type flag was
                // given.
                OutputHelper.WriteResults("A kit-type must be specified.", -1, outputToFile);
                return -1;
            }

            /* Finally, at this point, the specified kit is set as the default */
            try
            {
                // The kit type chooses the cast.
                if (kitType == KitRequestEnum.Toolset)
                {
                    // The explicit cast throws InvalidCastException if the object is not of the
                    // flagged type, and the catch below reports that like any MakeDefault error.
                    Toolset tool = (Toolset)kit;

                    if (tool != null)
                        tool.MakeDefault();
                }

                if (kitType == KitRequestEnum.Platform)
                {
                    Platform platform = (Platform)kit;

                    if (platform != null)
                        platform.MakeDefault();
                }

                if (kitType == KitRequestEnum.Testset)
                {
                    Testset testset = (Testset)kit;

                    if (testset != null)
                        testset.MakeDefault();
                }
            }
            catch (Exception ex)
            {
                // Any exception, from a cast or from MakeDefault, becomes its message plus -1.
                // Because only one type branch applies, no other kit has been touched by then.
                OutputHelper.WriteResults(ex.Message, -1, outputToFile);
                return -1;
            }
            
            /* Success*/
            String returnString = string.Format(
                "Successfully changed default {0} to \"{1}\"",
                kitType, kitTarget);
            // Reached once MakeDefault has returned. For example, -t with no name and no prior
            // default, where the first toolset's name is "A", reports: Successfully changed
            // default Toolset to "A".
            OutputHelper.WriteResults(returnString, CLIConstants.SUCCESS_CODE, outputToFile);

            return CLIConstants.SUCCESS_CODE;
        }

        /* Given a Kit Type, which could be one of Toolset, Platform or
         * Testset, return whether an existing kit was configured
         * as the default kit. */
        private Object FindDefaultKit(KitRequestEnum kitType)
        {
            // Stays null for NONE, and when no kit of the type has IsDefault set; Execute reads
            // that as "no default yet".
            Object defaultKit = null;

            if(kitType == KitRequestEnum.Toolset)
            {
                Object[] toolKits = KitManager.GetKits(KitRequestEnum.Toolset);
                // foreach casts each element to Toolset, so an element of another type throws. The
                // loop stops at the first kit marked default, so if several are marked, the
                // earliest in GetKits order is returned.
                foreach (Toolset kit in toolKits)
                {
                    if (kit.IsDefault == true)
                    {
                        defaultKit = kit;
                        break;
                    }
                }
            }

            if (kitType == KitRequestEnum.Platform)
            {
                Object[] platformKits = KitManager.GetKits(KitRequestEnum.Platform);
                // Same scan for platforms, with the same per-element cast and first-match stop.
                foreach (Platform kit in platformKits)
                {
                    if (kit.IsDefault == true)
                    {
                        defaultKit = kit;
                        break;
                    }
                }
            }

            if (kitType == KitRequestEnum.Testset)
            {
                Object[] testKits = KitManager.GetKits(KitRequestEnum.Testset);
                // Same scan for testsets. A match from any branch is returned as object, and
                // Execute casts it to Kit to read the name.
                foreach (Testset kit in testKits)
                {
                    if (kit.IsDefault == true)
                    {
                        defaultKit = kit;
                        break;
                    }
                }
            }

            return defaultKit;
        }
    }
}
