/*
 * Abstract base for game screens: it keeps the Game and its window, copied once at construction,
 * and makes each state supply Kinect and general set-up and tear-down, a per-frame Update taking
 * elapsed time, and Draw.
 */
using Microsoft.Kinect;
using SFML.Graphics;

namespace KinectArtillery.Main.States
{
    public abstract class GameState
    {
        public Game Game { get; private set; }
        public RenderWindow Window { get; private set; }

        protected GameState(Game game)
        {
            this.Game = game;
            this.Window = game.Window;
        }

        public abstract void SetUpKinect(KinectSensor kinect);
        public abstract void SetUp();
        public abstract void TearDown();
        public abstract void TearDownKinect(KinectSensor kinect);
        public abstract void Update(float elapsedTime);
        public abstract void Draw();
    }
}
