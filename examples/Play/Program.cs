using System;

// Placeholder until the engine's runtime lands: starts and exits.
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Startup");
        return 0;
    }
}
