/*
 * Lists the include paths of a platform: either the one named at index 1 or, when no name is
 * given, the first platform whose IsDefault is set. Each type flag runs its own block in turn, so
 * -t -p prints the toolset message and then the platform paths. Toolsets and testsets only report
 * that no include paths are available. With no type flag nothing is written and the success code
 * is returned. Output goes to the console line by line or, with -o, as one result through
 * OutputHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace KM
{
  using CLI.Core;
  using KitManagement.Core;
  class ListKitIncludePathsCommand : CLICommand
  {
    #region public override properties
    public override string Name
    {
      get { return "ListKitIncludePaths"; }
    }

    public override string Alias
    {
      get { return "li"; }
    }

    public override string HelpSummary
    {
      get
      {
        return "Lists the include paths of a specified kit";
      }
    }

    public override string Usage
    {
      get
      {
        return "ListKitIncludePaths [-t] [-p] [-e] <KitName>";
      }
    }

    public override CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("KitName", "The name of the kit to get the include path."));
        return parameters.ToArray();
      }
    }

    public override string Notes
    {
      get
      {
        StringBuilder notes = new StringBuilder();
        notes.Append("KitName is optional. If it is not specified, the ");
        notes.Append("include paths of the cuirrent default kit are listed.");
        return notes.ToString();
      }
    }

    public override CLIFlag[] Flags
    {
      get
      {
        List<CLIFlag> tags = new List<CLIFlag>();
        tags.Add(new CLIFlag("Toolset", "t", "Only returns BREW MP Toolsets."));
        tags.Add(new CLIFlag("Platform", "p", "Only returns BREW MP Platforms."));
        tags.Add(new CLIFlag("Testset", "e", "Only returns BREW MP Testsets."));
        tags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder KM under user's application data folder."));
        return tags.ToArray();
      }
    }
    #endregion public override properties

    #region public override Execute
    public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
    {
      string kitName=string.Empty;
      // Index 0 is not the kit name. An absent name leaves kitName empty, which selects the
      // default-platform search below.
      if (unnamedParameters.Count > 1)
      {
        kitName = unnamedParameters[1];
      }    

      bool outputToFile = false;
      if (flags.Contains("OutputToFile") || flags.Contains("o"))
      {
        outputToFile = true;
      }

      if (flags.Contains("Toolset") || flags.Contains("t"))
      {
        OutputHelper.WriteResults("No include paths available", CLIConstants.SUCCESS_CODE, outputToFile);
      }

      if (flags.Contains("Platform") || flags.Contains("p"))
      {
        Platform platform = null;

        if (string.IsNullOrEmpty(kitName))
        {
          // Each element is cast to Platform, so GetKits must hold only Platform instances.
          foreach (Platform plat in KitManager.GetKits(KitRequestEnum.Platform))
          {
            if (plat.IsDefault)
            {
              platform = plat;
              break;
            }
          }

          if (platform == null)
          {
            // The \n here is a real newline in a regular string, unlike the two-character sequence
            // appended to the results below.
            OutputHelper.WriteResults("A default kit is not defined\nPlease specify a kit by name or set the default.", -1, outputToFile);
            return -1;
          }
        }
        else
        {
          // A null result from GetKit is reported as, for example, Platform "X" does not exist.
          // with code -1.
          platform = (Platform)KitManager.GetKit(KitRequestEnum.Platform, kitName);
          if (platform == null)
          {
            String retString = String.Format("{0} \"{1}\" does not exist.", KitRequestEnum.Platform, kitName);
            OutputHelper.WriteResults(retString, -1, outputToFile);
            return -1;
          }
        }

        StringBuilder results = new StringBuilder();
        foreach (string includePath in platform.IncludePath)
        {
          if (outputToFile)
          {
            results.Append(includePath);
            // Appends a verbatim backslash and n, not a newline. For paths a and b the text is
            // a\nb\n with literal backslashes. OutputHelper turns these into newlines only on the
            // console path, and this branch runs only with -o, so the file keeps them as typed.
            results.Append(@"\n");
          }
          else
          {
            Console.WriteLine(includePath);
          }
        }

        // On the console each path has already been printed, so only the file case needs this
        // final write.
        if (outputToFile)
        {
          OutputHelper.WriteResults(results.ToString(), CLIConstants.SUCCESS_CODE, outputToFile);
        }
      }

      if (flags.Contains("Testset") || flags.Contains("e"))
      {
        OutputHelper.WriteResults("No include paths available", CLIConstants.SUCCESS_CODE, outputToFile);
      }

      return CLIConstants.SUCCESS_CODE;
    }
    #endregion public override Execute
  }
}
