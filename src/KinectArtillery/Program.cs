/*
 * Entry point that creates the main Game object and runs it.
 */
namespace KinectArtillery {
    class Program {
        static void Main(string[] args) {
            KinectArtillery.Main.Game game = new KinectArtillery.Main.Game();
            game.Run();
        }
    }
}
