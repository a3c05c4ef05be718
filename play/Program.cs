using System;

/// <summary>
/// Starts one game: dotnet run --project play -- GAME [SEED], then reads commands from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: play GAME [SEED]");
            return 2;
        }
        int seed = 0;
        if (args.Length > 1 && !int.TryParse(args[1], out seed))
        {
            Console.WriteLine("error: SEED must be a whole number: " + args[1]);
            return 2;
        }
        if (!Runner.Start(args[0], seed))
        {
            return 2;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Runner.Execute(line);
        }
        return 0;
    }
}
