/*
 * Sends a command's result either to the console or to a fresh Results.txt through ResultsWriter,
 * which records the message together with an error code.
 */
using System;

namespace KM
{
  static class OutputHelper
  {
    internal static int EXCEPTION_ERROR_CODE = -1;

    internal static void WriteResults(string outputMessage, int errorCode, bool outputToFile)
    {
      WriteResults(outputMessage, errorCode.ToString(), outputToFile);
    }

    internal static void WriteResults(string outputMessage, string errorCode, bool outputToFile)
    {
      if (outputToFile)
      {
        ResultsWriter rw = new ResultsWriter();
        rw.WriteResults(outputMessage, errorCode);
        rw.Close();
      }
      else
      {
        // Turns two-character backslash-n sequences, as built by ListKitIncludePaths, into real
        // line breaks before printing.
        outputMessage = outputMessage.Replace("\\n", "\n");
        Console.WriteLine(outputMessage);
      }
    }

    /// <summary>
    /// Writes only when outputToFile is set; on the console path it prints nothing. The file always
    /// gets EXCEPTION_ERROR_CODE (-1) as its code.
    /// </summary>
    internal static void WriteException(string outputMessage, string errorCode, bool outputToFile)
    {
      if (outputToFile)
      {
        ResultsWriter rw = new ResultsWriter();
        rw.WriteResults(outputMessage, EXCEPTION_ERROR_CODE);
        rw.Close();
      }
    }
  }
}
