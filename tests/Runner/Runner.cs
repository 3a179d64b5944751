// Behind the licence, as the editor's Play button would: loads "Game" directly and runs the
// same text console as the start.
public static class Runner
{
    public static int Main()
    {
        return Host.Program.Run("Game");
    }
}
