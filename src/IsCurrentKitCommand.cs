/*
 * Reports whether one kit is the current default by printing True or False, either to the console
 * or, with -o, through a FileWriter. Execute picks the kit type from the flags, fetches the kit by
 * ID from KitManager and reads its IsDefault. Any exception along the way falls to one shared
 * failure path, which prints the message, then "Did not find <id>", and returns 1.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;


namespace KM
{
  using KitManagement.Core;
  using CLI.Core;
  internal class IsCurrentKitCommand : CLICommand
  {
    /// <summary>
    /// Static, so every instance shares it. Execute replaces it whenever -o is present and uses it
    /// only in that case.
    /// </summary>
    static FileWriter fw;
    public override string Alias
    {
      get { return "ick"; }
    }

    public override string HelpSummary
    {
      get { return "Displays true if specified kit is current, false otherwise"; }
    }

    public override string Name
    {
      get { return "IsCurrentKit"; }
    }

    public override string Usage
    {
      get { return "IsCurrentKit [-t] [-p] [-e] <Kit ID>"; }
    }

    public override CLI.Core.CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("IsCurrent", "The ID of the toolset to be tested for being current."));
        return parameters.ToArray();
      }
    }
    
    public override WindowsBuiltInRole RequiredExecutionLevel
    {
      get
      {
        return WindowsBuiltInRole.Administrator;
      }
    }
    public override CLI.Core.CLIFlag[] Flags
    {
      get
      {
        List<CLIFlag> arguments = new List<CLIFlag>();
        arguments.Add(new CLIFlag("Toolset", "t", "Sets current BREW MP Toolset."));
        arguments.Add(new CLIFlag("Platform", "p", "Sets current BREW MP Platform."));
        arguments.Add(new CLIFlag("Testset", "e", "Sets current BREW MP Testset."));
        arguments.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
        return arguments.ToArray();
      }
    }

    public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
    {
      bool outputToFile = false;

      if (flags.Contains("OutputToFile") || flags.Contains("o"))
      {
        outputToFile = true;
        fw = new FileWriter();
      }

      string kitName = string.Empty;
      bool ret = false;
      KitRequestEnum kitType = KitRequestEnum.Toolset;
      
      // With no type flag the ID is a toolset's. Flags are checked in order, so when several are
      // given the last one wins: -t -e queries a testset.
      if (flags.Contains("Toolset") || flags.Contains("t"))
        kitType = KitRequestEnum.Toolset;
      if (flags.Contains("Platform") || flags.Contains("p"))
        kitType = KitRequestEnum.Platform;
      if (flags.Contains("Testset") || flags.Contains("e"))
        kitType = KitRequestEnum.Testset;
      
      try
      {
        // Index 0 is not the ID; the ID sits at index 1. With fewer than two entries this throws,
        // the catch prints the error, and the failure message shows an empty ID.
        kitName = unnamedParameters[1];
        if (kitType == KitRequestEnum.Toolset)
        {
          // The cast assumes GetKit returns a Toolset for this type. If it returns null, reading
          // IsDefault throws and the failure path below runs.
          KitManagement.Core.Toolset toolset = (KitManagement.Core.Toolset)KitManagement.Core.KitManager.GetKit(kitType, kitName);

          ret = toolset.IsDefault;
        }
        if (kitType == KitRequestEnum.Platform)
        {
          KitManagement.Core.Platform platform = (KitManagement.Core.Platform)KitManagement.Core.KitManager.GetKit(kitType, kitName);

          ret = platform.IsDefault;
        }
        if (kitType == KitRequestEnum.Testset)
        {
          KitManagement.Core.Testset testset = (KitManagement.Core.Testset)KitManagement.Core.KitManager.GetKit(kitType, kitName);

          ret = testset.IsDefault;
        }

        if (outputToFile)
        {
          // Writes "True" or "False" followed by the success code, then closes the writer, which
          // is not used again in this call.
          fw.WriteOneLine(ret.ToString());
          fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
          fw.Close();
        }
        else
        {
          Console.WriteLine(ret);
        }

        return CLIConstants.SUCCESS_CODE;
      }
      catch (Exception ex)
      {
        if (outputToFile)
          fw.WriteOneLine(ex.Message);
        else
          Console.WriteLine(ex.Message);
      }
      // Reached only after an exception, because the try returns on success. The exception message
      // is followed by this line and exit code 1.
      if (outputToFile)
      {
        fw.WriteOneLine("Did not find " + kitName);
        fw.WriteErrorCode(1);
        fw.Close();
      }
      else
      {
        Console.WriteLine("Did not find " + kitName);
      }

      return 1;
    }
  }
}
