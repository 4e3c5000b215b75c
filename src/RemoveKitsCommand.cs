/*
 * Removes every kit of one type, chosen by the -t, -p or -e flag, through KitManager.RemoveAll. A
 * failure is written through OutputHelper.WriteException and rethrown as a CLIExecutionException.
 * Success writes a confirmation and returns the success code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace KM
{
  using CLI.Core;
  using KitManagement.Core;
  class RemoveKitsCommand : CLICommand
  {
    public override string Alias
    {
      get { return "rks"; }
    }

    public override string Notes
    {
      get { return "Removes all specified kits"; }
    }

    public override string HelpSummary
    {
      get { return "Removes all specified kits"; }
    }

    public override string Name
    {
      get { return "RemoveKits"; }
    }

    public override string Usage
    {
      get { return "RemoveKits [-t] [-p] [-e] <Kit-Type>"; }
    }

    public override CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("", ""));
        return parameters.ToArray();
      }
    }

    public override CLIFlag[] Flags
    {
      get
      {
        List<CLIFlag> arguments = new List<CLIFlag>();
        arguments.Add(new CLIFlag("Silent", "s", "Removes the platform without prompting for confirmation."));
        arguments.Add(new CLIFlag("Toolset", "t", "Returns current BREW MP Toolset."));
        arguments.Add(new CLIFlag("Platform", "p", "Returns current BREW MP Platform."));
        arguments.Add(new CLIFlag("Testset", "e", "Returns current BREW MP Testset."));
        arguments.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));
        return arguments.ToArray();
      }
    }
    
    public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs, List<string> flags)
    {
      bool outputToFile = false;
      string msg= string.Empty;

      if (flags.Contains("OutputToFile") || flags.Contains("o"))
        outputToFile = true;
      
      // At least two unnamed entries are required, with index 0 counting as one of them, even
      // though the type itself is taken from the flags.
      if (unnamedArgs.Count < 2)
      {
        OutputHelper.WriteException("A kit-type must be specified.", null, outputToFile);
        throw new CLIExecutionException("A kit-type must be specified.");
      }

      KitRequestEnum kitType = KitRequestEnum.UnKnown;

      // Flags are checked in order, so when several are given the last one wins: -t -p removes all
      // platforms.
      if (flags.Contains("Toolset") || flags.Contains("t"))
        kitType = KitRequestEnum.Toolset;
      if (flags.Contains("Platform") || flags.Contains("p"))
        kitType = KitRequestEnum.Platform;
      if (flags.Contains("Testset") || flags.Contains("e"))
        kitType = KitRequestEnum.Testset;

      try
      {
        // With no type flag, UnKnown is passed through to RemoveAll, which refuses it.
        KitManagement.Core.KitManager.RemoveAll(kitType);
      }
      catch(Exception ex)
      {
        // An "s" is appended to the type name, e.g. "Unable to remove all Toolsets. " followed by
        // the exception message. The rethrown exception carries only this text.
        string exceptionMessage = String.Format("Unable to remove all {0}s. {1}", kitType, ex.Message);        

        OutputHelper.WriteException(exceptionMessage, null, outputToFile);

        throw new CLIExecutionException(exceptionMessage);
      }

      // E.g. "All Platforms were successfully removed."
      msg = String.Format("All {0}s were successfully removed.", kitType);

      OutputHelper.WriteResults(msg, CLIConstants.SUCCESS_CODE, outputToFile);

      return CLIConstants.SUCCESS_CODE;
    }
  }
}
