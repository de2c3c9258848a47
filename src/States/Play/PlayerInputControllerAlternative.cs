/*
 * Alternative input controller for the play state: it creates two linked player pawns with guns
 * active and shields shown, and subscribes to window key presses. IsPlayerReady reports any player
 * as ready, Draw draws nothing, and TearDown detaches the key handler.
 */
namespace KinectArtillery.Main.States.Play
{
    using SFML.Window;
    using Entities;
    using System;
    using Microsoft.Kinect;
    using SFML.Graphics;

    public class PlayerInputControllerAlternative : PlayerInputController
    {
        protected Window window;
        protected PlayState playState;

        protected PlayerPawn[] playerPawns;

        public PlayerInputControllerAlternative(PlayState playState, Window window)
        {
            this.playState = playState;
            this.window = window;
            window.KeyPressed += OnKeyPressed;

            CreatePlayers();
        }

        private void CreatePlayers()
        {
            playerPawns = new PlayerPawn[2];
            for(int i = 0; i < playerPawns.Length; i++)
            {
                playerPawns[i] = new PlayerPawn(playState);
                playerPawns[i].Gun.ActiveAndVisible = true;
                playerPawns[i].Shield.Visible = true;
            }

            // Each pawn gets the other as its OtherPawn, which relies on the array holding exactly
            // two.
            playerPawns[0].OtherPawn = playerPawns[1];
            playerPawns[1].OtherPawn = playerPawns[0];
        }

        public void TearDown()
        {
            window.KeyPressed -= OnKeyPressed;
        }

        private void OnKeyPressed(object sender, EventArgs args)
        {
            var e = (KeyEventArgs)args;
            Keyboard.Key pressedKey = e.Code;
        }

        public bool IsPlayerReady(int playerNumber)
        {
            return true;
        }

        public void Draw(RenderTarget renderTarget)
        {
        }
    }
}
