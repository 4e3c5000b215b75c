/*
 * Writes a single result record (time stamp, quoted output, error code) to Results.txt under the
 * user's roaming application data folder. The constructor resolves the path, creates the folder if
 * needed, and opens the file, replacing any earlier contents. WriteResults writes the record and
 * then closes the file.
 */
using System;
using System.IO;
using KitManagement.Core;

namespace KM
{

  class ResultsWriter
  {

    private string _pathToWrite;
    private string _fileToWrite = @"Results.txt";
    private string _fullPath;

    private TextWriter tw;

    public ResultsWriter()
    {
      // Must run first, because it sets _fullPath, which the StreamWriter then opens.
      GetPathToWrite();
      tw = new StreamWriter(_fullPath);
    }

    public void GetPathToWrite()
    {

      // Path under the roaming application data folder, e.g. ...\AppData\Roaming\Talvavan\Brew
      // MP\KM\Results.txt.
      _pathToWrite = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Talvavan\\Brew MP\\KM");
      _fullPath = Path.Combine(_pathToWrite, _fileToWrite);
      
      try
      {
        if (!Directory.Exists(_pathToWrite))
          Directory.CreateDirectory(_pathToWrite);
      }
      catch (Exception exc)
      {
        // A folder that cannot be created is only reported here. The StreamWriter then fails to
        // open, and the constructor throws.
        Console.WriteLine(exc.Message);
      }
    }

    public void WriteResults(string output, int code)
    {
      WriteResults(output, code.ToString());
    }

    public void WriteResults(string output, string code)
    {
      tw.WriteLine("Time stamp:{0}", DateTime.Now);
      tw.WriteLine("Output:\"{0}\"", output);
      tw.WriteLine("Error code:{0}", code);
      // Closes the writer, so each ResultsWriter can write exactly one record.
      Close();
    }

    public void Close()
    {
      tw.Close();
    }
  }
}
