/*
 * Looks up a value in a kit's manifest by XPath and writes it out. Execute first checks the
 * arguments: at most one kit name, and exactly one named parameter called xpath or x. It then
 * picks the kit type from the flags and finds either the named kit or the first default kit of
 * that type, and calls that kit's QueryXPath. The code QueryXPath returns is written with the
 * value and also returned. Argument errors are written to the file with -o and then thrown as
 * CLIParameterException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KitManagement.Core;

namespace KM
{
  using CLI.Core;
  class QueryXPathValue : CLICommand
  {
    public override string Name
    {
      get { return "QueryXPathValue"; }
    }

    public override string Alias
    {
      get { return "qxp"; }
    }

    public override string HelpSummary
    {
      get
      {
        return "Returns the xpath value for a specified kit";
      }
    }

    public override string Usage
    {
      get
      {
        return "QueryXPathValue -xpath=path [KitName]";
      }
    }

    public override CLIUnnamedParameter[] UnNamedParameters
    {
      get
      {
        List<CLIUnnamedParameter> parameters = new List<CLIUnnamedParameter>();
        parameters.Add(new CLIUnnamedParameter("KitName", "The name of the kit to get the include path"));
        return parameters.ToArray();
      }
    }

    public override CLINamedParameter[] NamedParameters
    {
      get
      {
        List<CLINamedParameter> parameter = new List<CLINamedParameter>();
        parameter.Add(new CLINamedParameter("xpath", "x", "specify the xpath to query for value in the kit manifest"));

        return parameter.ToArray();
      }
    }

    public override string Notes
    {
      get
      {
        StringBuilder notes = new StringBuilder();
        notes.Append("Kit Name is optional. If it is not specified, the ");
        notes.Append("xpath is a named argument, value from the current default kit is listed");
        return notes.ToString();
      }
    }

    public override CLIFlag[] Flags
    {
      get
      {
        List<CLIFlag> tags = new List<CLIFlag>();
        tags.Add(new CLIFlag("Toolset", "t", "Returns current BREW MP Toolset."));
        tags.Add(new CLIFlag("Platform", "p", "Returns current BREW MP Platform."));
        tags.Add(new CLIFlag("Testset", "e", "Returns current BREW MP Testset."));
        tags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder KM under user's application data folder."));
        return tags.ToArray();
      }
    }

    public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
    {
      bool outputToFile = false;

      if (flags.Contains("OutputToFile") || flags.Contains("o"))
        outputToFile = true;

      string kitName = string.Empty;
      // Index 0 is not the kit name, so a count of 2 means one name was given and 3 or more is
      // rejected.
      if (unnamedParameters.Count > 2)
      {
        string errorMessage = "qxp can only take one unNamed parameter, kitName";
        OutputHelper.WriteException(errorMessage, null, outputToFile);
        throw new CLIParameterException(errorMessage);
      }

      if (unnamedParameters.Count == 2)
      {
        kitName = unnamedParameters[1];
      }

      // Stays UnKnown when no type flag is given. In that case none of the three lookups runs,
      // msgError stays -1, and the output reads "A default UnKnown is not defined..." with exit
      // code -1. Flags are checked in order, so the last one given wins.
      KitRequestEnum kitType = KitRequestEnum.UnKnown;


      if (flags.Contains("Toolset") || flags.Contains("t"))
        kitType = KitRequestEnum.Toolset;
      if (flags.Contains("Platform") || flags.Contains("p"))
        kitType = KitRequestEnum.Platform;
      if (flags.Contains("Testset") || flags.Contains("e"))
        kitType = KitRequestEnum.Testset;

      // A second named parameter is rejected here even if one of the two is xpath.
      if (namedParmaeters.Count != 1)
      {
        string errorMessage = "qxp must have exactly one named parameter: -xpath=path";
        OutputHelper.WriteException(errorMessage, null, outputToFile);
        throw new CLIParameterException(errorMessage);
      }

      string xPath = string.Empty;

      // The long key is checked first; the short form x is accepted when it is the only entry.
      if (namedParmaeters.ContainsKey("xpath"))
        xPath = namedParmaeters["xpath"];
      else if (namedParmaeters.ContainsKey("x"))
        xPath = namedParmaeters["x"];
      else
      {
        string errorMessage = "qxp must have exactly one named parameter: -xpath=path";
        OutputHelper.WriteException(errorMessage, null, outputToFile);
        throw new CLIParameterException("qxp must have exactly one named parameter: -xpath=path");
      }

      // Declare object so we can get the right xpath value
      object kitObject = null;

      // -1 serves both as "no kit found" and as a result from QueryXPath, and both lead to the
      // same message below.
      int msgError = -1;
      string xPathValue = string.Empty;

      if (kitType == KitRequestEnum.Toolset)
      {
        if (string.IsNullOrEmpty(kitName))
        {
          foreach (KitManagement.Core.Toolset toolSet in KitManagement.Core.KitManager.GetKits(kitType))
            if (toolSet.IsDefault)
            {
              kitObject = toolSet;
              break;
            }
        }
        else
          kitObject = KitManagement.Core.KitManager.GetKit(kitType, kitName);

        // kitObject stays null when no default exists or GetKit yields null for the name; msgError
        // then keeps -1.
        if (kitObject != null)
        {
          msgError = ((Toolset)kitObject).QueryXPath(xPath, ref xPathValue);
        }
      }

      if (kitType == KitRequestEnum.Platform)
      {
        if (string.IsNullOrEmpty(kitName))
        {
          foreach (KitManagement.Core.Platform platform in KitManagement.Core.KitManager.GetKits(kitType))
            if (platform.IsDefault)
            {
              kitObject = platform;
              break;
            }
        }
        else
          kitObject = KitManagement.Core.KitManager.GetKit(kitType, kitName);

        if (kitObject != null)
        {
          msgError = ((Platform)kitObject).QueryXPath(xPath, ref xPathValue);
        }
      }

      if (kitType == KitRequestEnum.Testset)
      {
        if (string.IsNullOrEmpty(kitName))
        {
          foreach (KitManagement.Core.Testset testset in KitManagement.Core.KitManager.GetKits(kitType))
            if (testset.IsDefault)
            {
              kitObject = testset;
              break;
            }
        }
        else
          kitObject = KitManagement.Core.KitManager.GetKit(kitType, kitName);

        if (kitObject != null)
        {
          msgError = ((Testset)kitObject).QueryXPath(xPath, ref xPathValue);
        }
      }


      // The message speaks of a default even when a kit was named, because a missing named kit and
      // a QueryXPath result of -1 also end up here.
      if (msgError == -1)
      {
        string s = String.Format("A default {0} is not defined. Please specify a {0} by name or set the default", kitType);

        OutputHelper.WriteResults(s, -1, outputToFile);
        return -1;
      }

      // Any other code, including non-zero ones from QueryXPath, is written with the value and
      // returned as the exit status.
      OutputHelper.WriteResults(xPathValue, msgError, outputToFile);

      return msgError;
    }
  }
}
