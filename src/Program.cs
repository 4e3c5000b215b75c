/*
 * Entry point of KM.exe. It builds a CLIEngine, registers nineteen kit-management commands with
 * it, and hands the command-line arguments to the engine's Execute.
 */
using CLI.Core;

namespace KM
{
  internal class Program
  {
    private static int Main(string[] args)
    {
      CLIEngine engine = new CLIEngine("KM.exe");

      engine.Commands.Add(new GetKitsCommand());
      engine.Commands.Add(new GetKitComponentsCommand());
      engine.Commands.Add(new GetCurrentKitCommand());
      engine.Commands.Add(new GetCurrentKitRepositoryDirectoryCommand());
      engine.Commands.Add(new SetCurrentKitCommand());
      engine.Commands.Add(new SetCurrentKitRepositoryDirectoryCommand());
      engine.Commands.Add(new IsCurrentKitCommand());
      engine.Commands.Add(new InstallKitComponentCommand());
      engine.Commands.Add(new RemoveKitComponentCommand());
      engine.Commands.Add(new DisableKitCommand());
      engine.Commands.Add(new RemoveKitCommand());
      engine.Commands.Add(new RemoveKitsCommand());
      engine.Commands.Add(new ListKitIncludePathsCommand());
      engine.Commands.Add(new QueryXPathValue());
      engine.Commands.Add(new GetAvailableKitTypesCommand());
      engine.Commands.Add(new GetCurrentKitDirectoryCommand());
      engine.Commands.Add(new SetCurrentKitDirectoryCommand());
      engine.Commands.Add(new SetKitAllDirectoryCommand());
      engine.Commands.Add(new GetKitAllDirectoryCommand());

      // The int that Main returns becomes the process exit code, so the engine's result is what
      // the caller of KM.exe sees.
      return engine.Execute(args);
    }
  }
}
