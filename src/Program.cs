/*
 * Entry point: parses the arguments into one of the two verbs, runs it, and turns any thrown
 * exception into its message and exit code -1.
 */
using CommandCam.Commands;
using CommandLine;
using System;

namespace CommandCam
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Parser.Default.ParseArguments<ShowCamsCommand, TakeImage>(args)
                      .WithParsed<ICommand>(x => x.Execute());
                Environment.ExitCode = 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Environment.ExitCode = -1;
            }
        }
    }
}
