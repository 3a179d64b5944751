// Behind the licence, as the editor's Play button would: loads "Game" directly (or the scene
// named by the first argument) and runs the same text console as the start.
public static class Runner
{
    public static int Main(string[] args)
    {
        return Host.Program.Run(args.Length > 0 ? args[0] : "Game");
    }
}
