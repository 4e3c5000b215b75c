/*
 * Uninstalls one component of the current default toolset, matched by exact name against a name
 * rebuilt from the unnamed arguments. For each default toolset, the optional components are
 * searched before the default components, and the first match is uninstalled and the success code
 * returned. When nothing matches, or an exception occurs, a message is written and 1 is returned.
 * With -o, the shared FileWriter receives the messages and the error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using KitManagement.Core;


namespace KM
{
  using CLI.Core;
  class RemoveKitComponentCommand : CLICommand
  {

    /// <summary>
    /// Static and shared across instances. Execute creates it only when -o is given, and it is used
    /// only then.
    /// </summary>
    static FileWriter fw;
    #region Public Overrides
    public override string Alias
    {
      get { return "rkco"; }
    }

    public override string HelpSummary
    {
      get { return "Removes a specified component"; }
    }

    public override string Name
    {
      get { return "RemoveKitComponent"; }
    }

    public override string Usage
    {
      get { return "RemoveKitCompoment <Component Name>"; }
    }

    public override CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("RemoveComponent", "The name of the component to remove."));
        parameters.Add(new CLIUnnamedParameter("", ""));
        return parameters.ToArray();
      }
    }

    public override CLIFlag[] Flags
    {
      get
      {
        List<CLIFlag> arguments = new List<CLIFlag>();
        arguments.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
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
    #endregion
    public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
    {
      bool outputToFile = false;

      if (flags.Contains("OutputToFile") || flags.Contains("o"))
      {
        outputToFile = true;
        fw = new FileWriter();
      }

      string optionalComponentName = @"";

      try
      {
        // Joins every argument after index 0 with single spaces, so a name containing spaces can
        // be passed unquoted: "Foo", "Bar" becomes "Foo Bar " before the trailing space is
        // dropped.
        for (int i = 1; i < unnamedParameters.Count; i++)
          optionalComponentName += unnamedParameters[i] +" ";

        // With no name arguments the string is empty and Remove(-1) throws. The catch prints the
        // message to the console even with -o, and the search continues with an empty name.
        optionalComponentName = optionalComponentName.Remove(optionalComponentName.Length - 1);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }

      try
      {
        // The cast requires GetKits to return a Toolset array. Anything else throws into the catch
        // below, which reports that no current toolset was found.
        KitManagement.Core.Toolset[] toolsets = (KitManagement.Core.Toolset[])KitManagement.Core.KitManager.GetKits(KitRequestEnum.Toolset);
        foreach (KitManagement.Core.Toolset t in toolsets)
        {
          if (t.IsDefault)
          {
            foreach (ToolsetComponent optionalComponent in t.OptionalComponents)
            {
              // String.Equals is an ordinal, case-sensitive comparison, so "foo" does not match
              // "Foo".
              if (optionalComponent.Name.Equals(optionalComponentName))
              {
                optionalComponent.UnInstall();

                if (outputToFile)
                {
                  fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                  fw.Close();
                }

                return CLIConstants.SUCCESS_CODE;
              }
            }

            foreach (ToolsetComponent defaultComponent in t.DefaultComponents)
            {
              if (defaultComponent.Name.Equals(optionalComponentName))
              {
                defaultComponent.UnInstall();

                if (outputToFile)
                {
                  fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                  fw.Close();
                }

                return CLIConstants.SUCCESS_CODE;
              }
            }
          }
        }

        // Reached when no default toolset holds a component with this name. Error code 1 is
        // written after the catch.
        if (outputToFile)
        {
          fw.WriteOneLine("Unable to uninstall " + optionalComponentName);
        }
        else
          Console.WriteLine("Unable to uninstall {0}",optionalComponentName);
      }
      catch(Exception ex)
      {
        if (outputToFile)
        {
          fw.WriteOneLine(ex.Message);
          fw.WriteOneLine("Did not find a current toolset.");
        }
        else
        {
          Console.WriteLine(ex.Message);
          Console.WriteLine("Did not find a current toolset.");
        }
      }

      if (outputToFile)
      {
        fw.WriteErrorCode(1);
        fw.Close();
      }

      return 1;
    }
  }
}
