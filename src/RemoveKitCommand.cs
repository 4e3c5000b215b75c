/*
 * Removes one kit by name. The kit type is chosen by the -t, -p or -e flag and the name comes from
 * index 1 of the unnamed arguments. KitManager.Remove does the removal. On failure the exception
 * message is written with code -1, and a CLIExecutionException wrapping the original is thrown. On
 * success a confirmation is written and the success code returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace KM
{
  using CLI.Core;
  using KitManagement.Core;
  class RemoveKitCommand : CLICommand
  {
    public override string Name
    {
      get { return "RemoveKit"; }
    }

    public override string Alias
    {
      get { return "rk"; }
    }

    public override string HelpSummary
    {
      get
      {
        return "Removes a kit for a specified kit type";
      }
    }

    public override string Usage
    {
      get
      {
        return "RemoveKit [Kit Type] [Kit Name] [-s]";
      }
    }

    public override CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("Kit Type", "The name of the kit to delete."));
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

    public override WindowsBuiltInRole RequiredExecutionLevel
    {
      get
      {
        return WindowsBuiltInRole.Administrator;
      }
    }

    public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs, List<string> flags)
    {
      bool outputToFile = false;
      string msg = string.Empty;

      if (flags.Contains("OutputToFile") || flags.Contains("o"))
      {
        outputToFile = true;
      }
      
      // Two entries are needed because index 0 is not the name. The type comes from the flags, not
      // from an unnamed argument.
      if (unnamedArgs.Count < 2)
      {
        OutputHelper.WriteException("A kit type and kit name must be specified", null, outputToFile);
        throw new CLIParameterException("A kit type and kit name must be specified");
      }

      // With no type flag, UnKnown reaches Remove unchanged. When several flags are given the last
      // one checked wins, so -t -e removes a testset.
      KitRequestEnum kitType = KitRequestEnum.UnKnown;

      if (flags.Contains("Toolset") || flags.Contains("t"))
        kitType = KitRequestEnum.Toolset;
      if (flags.Contains("Platform") || flags.Contains("p"))
        kitType = KitRequestEnum.Platform;
      if (flags.Contains("Testset") || flags.Contains("e"))
        kitType = KitRequestEnum.Testset;

      // Despite its name, this holds the kit name, which is used both for the removal and in the
      // messages.
      string path = unnamedArgs[1];

      try
      {
        KitManagement.Core.KitManager.Remove(kitType, path);
      }
      catch(Exception ex)
      {
        // The enum name is formatted in, e.g. Unable to remove Platform "Foo".
        msg = String.Format("Unable to remove {0} \"{1}\"", kitType, path);

        OutputHelper.WriteResults(ex.Message, -1, outputToFile);

        throw new CLIExecutionException(msg, ex);
      }

      // Reached only when Remove returned without throwing, e.g. Testset "X" was successfully
      // removed.
      msg = String.Format("{0} \"{1}\" was successfully removed.", kitType, path);
      
      OutputHelper.WriteResults(msg, CLIConstants.SUCCESS_CODE, outputToFile);


      return CLIConstants.SUCCESS_CODE;
    }
  }
}
