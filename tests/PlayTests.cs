/*
 * Drives whole matches through the shared GameFixture and checks what Game and PlayState do in
 * response. Every test but the first calls NewMatch for a fresh PlayState, then feeds skeleton
 * frames with Send, advances time with Frame, and reads or calls members by name through
 * GameFixture.Get and GameFixture.Call. Players, Sound, Plays, Key and Click wrap those lookups so
 * each test reads as input and its effects. The fixture and SoundManager are reached through their
 * Instance properties, so all tests work on the same Game and the same sounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KinectArtillery.Main;
using KinectArtillery.Main.Kinect;
using KinectArtillery.Main.States.Play;
using KinectArtillery.Main.States.Play.Entities;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The match, through Game and PlayState as the program joins them.
    /// </summary>
    public class PlayTests
    {
        private readonly GameFixture fixture = GameFixture.Instance;

        private Player[] Players
        {
            // Looked up anew on each access rather than stored, so after a NewMatch it reads
            // whatever array the controller holds then.
            get { return (Player[])GameFixture.Get(fixture.Controller, "players"); }
        }

        private static Sound Sound(SoundEvent soundEvent)
        {
            // A SoundEvent with no entry in the dictionary makes the indexer throw
            // KeyNotFoundException rather than return null.
            return ((Dictionary<SoundEvent, Sound>)GameFixture.Get(SoundManager.Instance, "sounds"))[soundEvent];
        }

        /// <summary>
        /// True when the action plays the sound.
        /// </summary>
        private static bool Plays(SoundEvent soundEvent, Action action)
        {
            // Stopping first means a Playing status afterwards can only come from this action, not
            // from an earlier step whose sound is still running.
            Sound(soundEvent).Stop();
            action();
            return Sound(soundEvent).Status == SoundStatus.Playing;
        }

        private static void Key(PlayState state, Keyboard.Key key)
        {
            // Calls the state's key handler by name, with the game window as the first argument.
            GameFixture.Call(state, "OnKeyPressed", state.Game.Window, new KeyEventArgs(key));
        }

        private static void Click(PlayState state, int x, int y)
        {
            // A click is a press and a release at the same point; the tests aim 10 px inside a
            // button's posX, posY corner.
            GameFixture.Call(state, "OnMouseButtonPressed", x, y);
            GameFixture.Call(state, "OnMouseButtonReleased", x, y);
        }

        [Fact]
        public void StartWithSensorStartsTheMatchInAViewFittedToTheScreen()
        {
            var controller = (KinectController)GameFixture.Get(fixture.Game, "kinectController");
            Assert.True(controller.Ready);
            Assert.Same(fixture.Sensor, controller.Kinect);
            Assert.True(fixture.SensorTrackedBoth);
            Assert.Equal(Locale.Language.En, Locale.CurrentLanguage);
            Assert.Equal(9, ((Dictionary<SoundEvent, Sound>)GameFixture.Get(SoundManager.Instance, "sounds")).Count);
            Assert.Equal(SoundStatus.Playing, ((Sound)GameFixture.Get(SoundManager.Instance, "music")).Status);
            Assert.IsType<PlayState>(fixture.State);

            // 1280x1024 is bigger than 1024x768 both ways and taller than it: upscaled, the width
            // stays 1024 and the height grows to 819.2, centred at y = (int)-25.6.
            Assert.True(fixture.Game.Upscaled);
            Assert.Equal(new Vector2f(0, -25), fixture.Game.Window.MapPixelToCoords(new Vector2i(0, 0)));
            // The right edge pixel, 1280, lands on x 1024 to three decimals, so the scale is 1.25
            // and the whole game width fits the screen.
            Assert.Equal(1024, fixture.Game.Window.MapPixelToCoords(new Vector2i(1280, 0)).X, 3);
        }

        [Fact]
        public void ALostPlayerStopsPlayUntilBothAreBack()
        {
            var state = fixture.NewMatch();
            fixture.Send(Frames.Body(1, -0.9f));

            Assert.True(Plays(SoundEvent.PauseBecausePlayerIsNotRecognizedAnymore, () => fixture.Frame(1)));
            Assert.True((bool)GameFixture.Get(state, "waitingForPlayer"));
            // The power-up timer stayed at 0 through that second: time does not run while the game
            // waits for a player.
            Assert.Equal(0f, GameFixture.Get(state, "timeSinceLastPowerUpSpawn"));

            fixture.Send(Frames.Body(1, -0.9f), Frames.Body(2, 0.9f));
            Assert.True(Plays(SoundEvent.Resume, () => fixture.Frame(1)));
            // With both bodies back, the next one-second frame resumes play and the timer counts
            // that whole second.
            Assert.Equal(1f, GameFixture.Get(state, "timeSinceLastPowerUpSpawn"));
        }

        [Fact]
        public void TwoPlayersGetCornersColoursAndGunsOnTheirForearms()
        {
            var state = fixture.NewMatch();
            // Person 1 on the right now, aiming its right forearm up to the left.
            float aim = (float)(Math.PI * 1.25);
            fixture.Send(Frames.Body(1, 0.9f, rightForearm: aim), Frames.Body(2, -0.9f));

            Player right = Players[0];
            Player left = Players[1];
            // Order follows the side on screen: the player at +0.9 gets 1, the one at -0.9 gets 0.
            Assert.Equal(1, right.Order);
            Assert.Equal(0, left.Order);
            // Colour stays with the slot, not the side: Players[0] is red here on the right, as it
            // is for the left player in the match-end test.
            Assert.Equal(Color.Red, right.PlayerPawn.Color);
            Assert.Equal(Color.Green, left.PlayerPawn.Color);
            Assert.Equal(new Vector2f(384, 288), GameFixture.Get(right, "imagePosition"));
            Assert.Equal(new Vector2f(0, 288), GameFixture.Get(left, "imagePosition"));
            Assert.Equal(aim, right.PlayerPawn.Gun.AngleRadians, 1);
            Assert.Equal(Math.PI / 2, left.PlayerPawn.Gun.AngleRadians, 1);

            // The silhouettes: the right player's own image has person 1 in red, person 2 clear.
            var pixels = (byte[])GameFixture.Get(GameFixture.Get(right, "playerDepthImage"), "pixels");
            // Reads the alpha byte of an RGBA pixel on row 240 of a 640-wide image; for x = 0.9
            // the column is (int)(320 + 197.65) = 517, so the index is (240 * 640 + 517) * 4 + 3 =
            // 616471.
            Func<float, int> alphaAtHip = x => pixels[(240 * 640 + (int)(320 + x / 2.6f * 571)) * 4 + 3];
            Assert.Equal(255, pixels[(240 * 640 + (int)(320 + 0.9f / 2.6f * 571)) * 4]);
            Assert.Equal(255, alphaAtHip(0.9f));
            Assert.Equal(0, alphaAtHip(-0.9f));

            // Both guns fire once 1.2 s have passed, and the shots fall.
            Assert.True(Plays(SoundEvent.Shoot, () => fixture.Frame(1.3f)));
            var shots = state.Entities.CreateCopy().OfType<Projectile>().ToList();
            // Sorted by Order the shooters are left then right, so there are exactly two shots,
            // one per pawn.
            Assert.Equal(new[] { left.PlayerPawn, right.PlayerPawn }, shots.Select(each => each.ShotByPlayer).OrderBy(pawn => pawn.Order));
            Projectile shot = shots.Single(s => s.ShotByPlayer == left.PlayerPawn);
            float y = shot.Position.Y;
            shot.Update(1);
            Assert.Equal(y + 500 + 130, shot.Position.Y, 1);
        }

        [Fact]
        public void EnemyShotsHitBonesShieldsStopThemOwnShotsNever()
        {
            var state = fixture.NewMatch();
            // The right player holds its shield forearm up in front (left upper arm out to the left).
            var rightPerson = Frames.Body(2, 0.9f, (float)Math.PI, (float)Math.PI * 1.5f);
            fixture.Send(Frames.Body(1, -0.9f), rightPerson);
            PlayerPawn left = Players[0].PlayerPawn;
            PlayerPawn right = Players[1].PlayerPawn;
            // The end point of the right pawn's first skeleton line serves as a spot on its body
            // for the placed shots.
            Vector2f spine = right.currentSkeletonLines[0].point2;

            // The four shots are placed, not fired: own shot on own spine, enemy shot on the
            // spine, enemy shot on the shield's end point, enemy shot far from any bone.
            var own = new Projectile(state, right, spine, 0);
            var enemy = new Projectile(state, left, spine, 0);
            var blocked = new Projectile(state, left, right.Shield.Point2, 0);
            // No bone is near the top-left corner.
            var corner = new Projectile(state, left, new Vector2f(10, 10), 0);
            state.Entities.Add(own);
            state.Entities.Add(enemy);
            state.Entities.Add(blocked);
            state.Entities.Add(corner);
            // Hits are settled while the same two bodies are sent again, and PlayerHit must play
            // during that Send.
            Assert.True(Plays(SoundEvent.PlayerHit, () => fixture.Send(Frames.Body(1, -0.9f), rightPerson)));

            // Only the enemy shot on the spine costs health, 10 to 9; the one on the shield is
            // gone yet takes none, so the shield stopped it.
            Assert.Equal(9, right.Health);
            Assert.Equal(10, left.Health);
            var entities = state.Entities.CreateCopy();
            Assert.Contains(own, entities);
            Assert.DoesNotContain(enemy, entities);
            Assert.DoesNotContain(blocked, entities);
            Assert.Contains(corner, entities);
        }

        [Fact]
        public void AStarFallsEvery175SecondsAndAShotOnItScores()
        {
            var state = fixture.NewMatch();
            // After 1.7 s there is still no star; 0.05 s more reaches the 1.75 s spawn time.
            fixture.Frame(1.7f);
            Assert.Empty(state.Entities.CreateCopy().OfType<Collectible>());
            Assert.True(Plays(SoundEvent.CollectibleSpawn, () => fixture.Frame(0.05f)));
            Collectible star = state.Entities.CreateCopy().OfType<Collectible>().Single();
            var position = (Vector2f)GameFixture.Get(star, "position");
            Assert.InRange(position.X, 307, 715);
            Assert.Equal(-64, position.Y);

            PlayerPawn shooter = Players[1].PlayerPawn;
            var shot = new Projectile(state, shooter, position, 0);
            state.Entities.Add(shot);
            // With zero elapsed time the shot is checked right at the star's spot and scores at
            // once.
            Assert.True(Plays(SoundEvent.AddScore, () => shot.Update(0)));

            Assert.Equal(1, shooter.Points);
            Assert.DoesNotContain(star, state.Entities.CreateCopy());
        }

        [Fact]
        public void TenPointsEndTheMatchWithTheWinnerInItsColour()
        {
            var state = fixture.NewMatch();
            PlayerPawn left = Players[0].PlayerPawn;
            // Nine points make the next AddScorePoint the tenth, which ends the match and plays
            // GameOver.
            left.Points = 9;

            Assert.True(Plays(SoundEvent.GameOver, left.AddScorePoint));
            fixture.Frame(0);

            Assert.True((bool)GameFixture.Get(state, "ended"));
            var text = (Text)GameFixture.Get(state, "gameOverScoreText");
            Assert.Equal("Left Player wins!", text.DisplayedString);
            // Players[0] has Order 0 in a fresh match, so it is the left player, and the text
            // takes its red colour.
            Assert.Equal(Color.Red, text.Color);
        }

        [Fact]
        public void RestartByKeyButtonOrPose()
        {
            var state = fixture.NewMatch();
            // R alone does nothing during play; only after P pauses does R set nextGameState.
            Key(state, Keyboard.Key.R);
            Assert.Null(GameFixture.Get(fixture.Game, "nextGameState"));
            Key(state, Keyboard.Key.P);
            Key(state, Keyboard.Key.R);
            Assert.NotNull(GameFixture.Get(fixture.Game, "nextGameState"));

            state = fixture.NewMatch();
            state.GameOver(Players[0].PlayerPawn);
            var restart = ((EntityList<Entity>)GameFixture.Get(state, "gameOverMenuEntities")).CreateCopy().OfType<ButtonWithDelegate>().Single();
            Click(state, restart.posX + 10, restart.posY + 10);
            Assert.NotNull(GameFixture.Get(fixture.Game, "nextGameState"));

            state = fixture.NewMatch();
            var restartPose = Frames.Body(1, -0.9f, (float)Math.PI * 1.5f, (float)Math.PI, 0, (float)Math.PI * 1.5f);
            // The restart pose is ignored during play and only restarts once GameOver has been
            // called.
            fixture.Send(restartPose, Frames.Body(2, 0.9f));
            Assert.Null(GameFixture.Get(fixture.Game, "nextGameState"));
            state.GameOver(Players[0].PlayerPawn);
            fixture.Send(restartPose, Frames.Body(2, 0.9f));
            Assert.NotNull(GameFixture.Get(fixture.Game, "nextGameState"));
        }

        [Fact]
        public void PauseByKeyOrPauseButtonAndContinue()
        {
            var state = fixture.NewMatch();
            // (1000, 740) lies on the pause button, and the paused second leaves the power-up
            // timer at 0.
            Assert.True(Plays(SoundEvent.Pause, () => Click(state, 1000, 740)));
            fixture.Frame(1);
            Assert.Equal(0f, GameFixture.Get(state, "timeSinceLastPowerUpSpawn"));

            Assert.True(Plays(SoundEvent.Resume, () => Key(state, Keyboard.Key.P)));
            // P resumed; Escape pauses again, and the first pause-menu button continues, so the
            // next second counts.
            Key(state, Keyboard.Key.Escape);
            Assert.True((bool)GameFixture.Get(state, "paused"));
            var menu = ((EntityList<Entity>)GameFixture.Get(state, "pauseMenuEntities")).CreateCopy().OfType<ButtonWithDelegate>().First();
            Click(state, menu.posX + 10, menu.posY + 10);
            fixture.Frame(1);
            Assert.Equal(1f, GameFixture.Get(state, "timeSinceLastPowerUpSpawn"));

            state.GameOver(Players[0].PlayerPawn);
            Key(state, Keyboard.Key.P);
            Assert.False((bool)GameFixture.Get(state, "paused"));
        }
    }
}
