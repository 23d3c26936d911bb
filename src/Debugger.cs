using System;

/// <summary>
/// Diagnostic messages of the game. They go to standard error, so the player's standard output
/// carries only what the player prints.
/// </summary>
public static class Debugger
{
    public static void Debug(string message)
    {
        Console.Error.WriteLine(message);
    }
}
