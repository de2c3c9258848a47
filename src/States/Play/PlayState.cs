/*
 * Runs the play screen. It loads the background and three overlay menus, routes keyboard and mouse
 * input, and each frame updates entities and spawns collectibles on a timer. Update, Pause,
 * Resume, GameOver and TearDown all hold a static lock that is also handed to the Kinect input
 * controller. Play is stopped while the game is paused, ended, tearing down or waiting for
 * players. At most one overlay is drawn, chosen in the order game over, pause, then waiting.
 * Restart replaces the whole state with a fresh PlayState built from the same config.
 */
using KinectArtillery.Main.States.Play.Entities;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using KinectTetris;
using Microsoft.Kinect;
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;
using System;
using System.Runtime.Serialization;
namespace KinectArtillery.Main.States.Play {

    /**
     * Config for play state.
     */

    public class PlayStateConfig : ISerializable {
        public PlayStateConfig() {

        }
        /** Deserializer */
        public PlayStateConfig(SerializationInfo info, StreamingContext ctxt) {
        }

        /** Serializer */
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt) {

        }
    }

    public class PlayState : GameState {
        /// <summary>
        /// Read only by Restart, which passes it on to the new PlayState.
        /// </summary>
        protected PlayStateConfig config;
        /// <summary>
        /// Set by SetUpKinect when a sensor is used, or by SetUp as a keyboard fallback. While it
        /// is null, waitingForPlayer reports true.
        /// </summary>
        protected PlayerInputController PlayerInputController;
        /// <summary>
        /// Drawn before the input controller's drawing. It is never updated, unlike Entities.
        /// </summary>
        public EntityList<Entity> EntitiesBackground { get; set; }
        /// <summary>
        /// Updated every frame while not stopped, and drawn above the background and controller
        /// output.
        /// </summary>
        public EntityList<Entity> Entities { get; set; }
        public Font standardFont;
        /// <summary>
        /// Pause and Resume change this only while not ended. When ended is also true, ended wins
        /// in both drawing and mouse routing.
        /// </summary>
        protected bool paused;
        protected bool ended;
        /** True if paused because of waiting for player. */
        protected bool waitingForPlayer { get { return PlayerInputController == null || !PlayerInputController.IsPlayerReady(0) || (!PlayerInputController.IsPlayerReady(1) && !Constants.DEBUG); } }
        /** True if waiting for player last frame. */
        protected bool waitingForPlayerLastFrame;
        /** True when tearing down the state. */
        protected bool tearingDown;
        /** True when paused or ended or waitingForPlayer. */
        protected bool stopped { get { return (paused || ended || waitingForPlayer || tearingDown); } }
        /** Entities belonging to ingame menu. */
        protected EntityList<Entity> pauseMenuEntities;
        /** Entities belonging to 'waiting for player' menu. */
        protected EntityList<Entity> waitingForPlayerMenuEntities;
        /** Entities belonging to gameover menu. */
        protected EntityList<Entity> gameOverMenuEntities;
        /** Text shown on game end. */
        protected Text gameOverScoreText;
        /** PlayerPawn who won the game. */
        protected PlayerPawn winningPlayerPawn;
        /** True if text has been set. */
        protected bool gameOverTextSet;
        /** Dark overlay. */
        protected Entity overlay;
        /** Pause button. */
        private Button pauseButton;
        /// <summary>
        /// Created only when Constants.DEBUG is set, so TearDown must check it for null.
        /// </summary>
        protected DebugKeyboardController debugKeyboardController;

        /// <summary>
        /// Only the entity lists and the font are created here. Menus, input handlers and the
        /// fallback controller do not exist until SetUp runs.
        /// </summary>
        public PlayState(Game game, PlayStateConfig config) : base(game) {
            this.config = config;
            EntitiesBackground = new EntityList<Entity>();
            Entities = new EntityList<Entity>();
            standardFont = Game.LoadFont(Constants.STANDARD_FONT);
        }

        /// <summary>
        /// Sets up a Kinect controller for two players that shares this class's lock. SetUp
        /// installs the keyboard fallback only when no controller has been set.
        /// </summary>
        public override void SetUpKinect(KinectSensor kinect) {
            PlayerInputController = new PlayerInputControllerKinect(this, kinect, 2, false, kinectThreadLocker);
        }

        /// <summary>
        /// Static, so every PlayState instance, including each one created by Restart, locks on the
        /// same object.
        /// </summary>
        protected static object kinectThreadLocker = new object();

        /** Load resources and initialize entities. */
        public override void SetUp() {
            Entity backgroundDisplay = new BackgroundDisplay(Game, Game.LoadTexture(Constants.ASSET_BG_PATTERN));
            EntitiesBackground.Add(backgroundDisplay);

            // Start in active play. The waitingForPlayer gate still applies independently.
            paused = false;
            ended = false;

            // Create menues
            CreateIngameMenues();

            // Sound
            SoundManager.Instance.PlaySound(SoundEvent.GameBegins);
            SoundManager.Instance.MusicStop();
            SoundManager.Instance.MusicStart();

            // Register events
            Window.KeyPressed += OnKeyPressed;
            // These subscriptions must be removed in TearDown. Otherwise a replaced state, for
            // example after Restart, would keep receiving and acting on input.
            WrappedMouse mouse = Game.Mouse;
            mouse.EventMouseButtonPressed += OnMouseButtonPressed;
            mouse.EventMouseButtonReleased += OnMouseButtonReleased;
            mouse.EventMouseMoved += OnMouseMoved;

            // Seeding avoids a transition sound on the first Update. It runs before the fallback
            // below exists, so without Kinect it records true, and the first Update plays Resume
            // if the fallback reports both players ready.
            waitingForPlayerLastFrame = waitingForPlayer;
            // No Kinect controller was set, so keyboard-driven input is used.
            if (PlayerInputController == null) {
                Console.WriteLine("Using GestureInputControllerKeyboard for debugging");
                PlayerInputController = new PlayerInputControllerAlternative(this, Window);
            }
            if (Constants.DEBUG) {
                Console.WriteLine("Debugging controller set up.");
                debugKeyboardController = new DebugKeyboardController(this.Game.Window, this);
            }
        }

        /** Create ingame menues. */
        private void CreateIngameMenues() {
            // Pause and waitingForPlayer and gameOver overlay
            overlay = new BackgroundDisplay(Game, Game.LoadTexture(Constants.ASSET_OVERLAY));

            // Temporaries reused for each menu element while the menus are laid out top to bottom.
            FloatRect rect;
            ButtonWithDelegate button;
            Text text;

            // The A textures are used for Continue. The C textures are used for Restart and Back
            // to menu.
            var buttonNormal = Game.LoadTexture(Constants.ASSET_BUTTON_A_NORMAL);
            var buttonDown = Game.LoadTexture(Constants.ASSET_BUTTON_A_DOWN);
            var buttonHover = Game.LoadTexture(Constants.ASSET_BUTTON_A_HOVER);
            var buttonOtherType = Game.LoadTexture(Constants.ASSET_BUTTON_C_NORMAL);
            var buttonOtherTypeDown = Game.LoadTexture(Constants.ASSET_BUTTON_C_DOWN);
            var buttonOtherTypeHover = Game.LoadTexture(Constants.ASSET_BUTTON_C_HOVER);
            var windowImage = Game.LoadTexture(Constants.ASSET_WINDOW_PATTERN);
            var restartPose = Game.LoadTexture(Constants.ASSET_RESTART_POSE);
            // Construct ingame menu
            pauseMenuEntities = new EntityList<Entity>();
            waitingForPlayerMenuEntities = new EntityList<Entity>();
            gameOverMenuEntities = new EntityList<Entity>();
            // The same overlay instance goes into all three lists. Only one list is drawn per
            // frame, so it is never drawn twice.
            pauseMenuEntities.Add(overlay);
            waitingForPlayerMenuEntities.Add(overlay);
            gameOverMenuEntities.Add(overlay);
            int windowWidth = 340;
            int windowHeight = 420;
            // Height needed to draw menu
            int currentMenuHeight = 210;
            // Centers the window on the target size, then shifts it 9 pixels (8 + 1) left and up.
            pauseMenuEntities.Add(new WindowDisplay(Game, (int) Constants.TARGET_WIDTH / 2 - windowWidth / 2 - 8 - 1, (int) Constants.TARGET_HEIGHT / 2 - windowHeight / 2 - 8 - 1, windowWidth, windowHeight, windowImage));
            text = new Text(Locale.Get(Locale.PAUSED), standardFont, Constants.STANDARD_FONT_BIG);
            rect = text.GetRect();
            // Centered horizontally and cast to int so the text lands on whole pixels; the top is
            // at the running height.
            text.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - rect.Width / 2), currentMenuHeight);
            // Moves down by the text height plus 3 and a 20 pixel gap. For example, with a 40
            // pixel tall title the first button starts at 210 + 43 + 20 = 273.
            currentMenuHeight += (int) (rect.Height + 3) + 20;
            pauseMenuEntities.Add(new TextEntity(Game, text));
            button = new ButtonWithDelegate(Game, buttonNormal, buttonDown, buttonHover, Locale.Get(Locale.INGAME_MENU_CONTINUE), true, Resume);
            // Centered from the normal image's width, which the down and hover images are assumed
            // to share for layout.
            button.posX = (int) (Constants.TARGET_WIDTH / 2 - button.imageNormal.Width() / 2);
            button.posY = currentMenuHeight;
            // Each button adds its image height plus 3. The last button adds another 20 before the
            // checkboxes.
            currentMenuHeight += (int) (button.imageNormal.Height() + 3);
            pauseMenuEntities.Add(button);
            button = new ButtonWithDelegate(Game, buttonOtherType, buttonOtherTypeDown, buttonOtherTypeHover, Locale.Get(Locale.INGAME_MENU_RESTART), true, Restart);
            button.posX = (int) (Constants.TARGET_WIDTH / 2 - button.imageNormal.Width() / 2);
            button.posY = currentMenuHeight;
            currentMenuHeight += (int) (button.imageNormal.Height() + 3);
            pauseMenuEntities.Add(button);

            button = new ButtonWithDelegate(this.Game, buttonOtherType, buttonOtherTypeDown, buttonOtherTypeHover, Locale.Get(Locale.INGAME_MENU_BACK_TO_MENU), true, Exit);
            button.posX = (int) (Constants.TARGET_WIDTH / 2 - button.imageNormal.Width() / 2);
            button.posY = currentMenuHeight;
            currentMenuHeight += (int) (button.imageNormal.Height() + 3) + 20;
            pauseMenuEntities.Add(button);

            // Audio settings
            CheckboxSound checkboxSound = new CheckboxSound(this.Game, Game.LoadTexture(Constants.ASSET_CHECKBOX_NORMAL), Game.LoadTexture(Constants.ASSET_CHECKBOX_MARKED), Game.LoadTexture(Constants.ASSET_CHECKBOX_NORMAL_HOVER), Game.LoadTexture(Constants.ASSET_CHECKBOX_MARKED_HOVER));
            // The sound checkbox is centered the same way and stacked below the buttons.
            checkboxSound.posX = (int) (Constants.TARGET_WIDTH / 2 - checkboxSound.imageNormal.Width() / 2);
            checkboxSound.posY = currentMenuHeight;
            currentMenuHeight += (int) (checkboxSound.imageNormal.Height() + 3);
            pauseMenuEntities.Add(checkboxSound);

            var checkboxMusic = new CheckboxMusic(this.Game, Game.LoadTexture(Constants.ASSET_CHECKBOX_NORMAL), Game.LoadTexture(Constants.ASSET_CHECKBOX_MARKED), Game.LoadTexture(Constants.ASSET_CHECKBOX_NORMAL_HOVER), Game.LoadTexture(Constants.ASSET_CHECKBOX_MARKED_HOVER));
            checkboxMusic.posX = (int) (Constants.TARGET_WIDTH / 2 - checkboxMusic.imageNormal.Width() / 2);
            checkboxMusic.posY = currentMenuHeight;
            // The last pause menu item, so the running height is not advanced after it.
            pauseMenuEntities.Add(checkboxMusic);

            // Construct waitingForPlayer menu
            windowHeight = 70;
            // The waiting window is only 70 pixels tall and reuses the 340 pixel width and the
            // same centering.
            waitingForPlayerMenuEntities.Add(new WindowDisplay(this.Game, (int) Constants.TARGET_WIDTH / 2 - windowWidth / 2 - 8 - 1, (int) Constants.TARGET_HEIGHT / 2 - windowHeight / 2 - 8 - 1, windowWidth, windowHeight, windowImage));
            text = new Text(Locale.Get(Locale.WAITING_FOR_A_PLAYER), standardFont, Constants.STANDARD_FONT_BIG);
            rect = text.GetRect();
            // Vertically placed from the screen center, at center minus text height / 1.3, not
            // from the running height.
            text.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - rect.Width / 2), (int) (Constants.TARGET_HEIGHT / 2 - rect.Height / 1.3f));
            waitingForPlayerMenuEntities.Add(new TextEntity(Game, text));

            // Construct game over menu
            currentMenuHeight = 220;
            windowHeight = 370;
            // The game over layout restarts its running height at 220 with a 370 pixel tall
            // window.
            gameOverMenuEntities.Add(new WindowDisplay(Game, (int) Constants.TARGET_WIDTH / 2 - windowWidth / 2 - 8 - 1, (int) Constants.TARGET_HEIGHT / 2 - windowHeight / 2 - 8 - 1, windowWidth, windowHeight, windowImage));
            text = new Text(Locale.Get(Locale.GAME_OVER), standardFont, Constants.STANDARD_FONT_BIG);
            rect = text.GetRect();
            text.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - rect.Width / 2), currentMenuHeight);
            currentMenuHeight += (int) (rect.Height + 3) + 20;
            gameOverMenuEntities.Add(new TextEntity(Game, text));

            // The placeholder string only sizes the initial layout. SetGameOverText later replaces
            // it, recolors it and recenters it horizontally while keeping this Y.
            gameOverScoreText = new Text("Left Player wins!", standardFont, Constants.STANDARD_FONT_BIG);
            rect = gameOverScoreText.GetRect();
            gameOverScoreText.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - rect.Width / 2), currentMenuHeight);
            currentMenuHeight += (int) (rect.Height + 3) + 20;
            gameOverMenuEntities.Add(new TextEntity(Game, gameOverScoreText));

            button = new ButtonWithDelegate(Game, buttonOtherType, buttonOtherTypeDown, buttonOtherTypeHover, Locale.Get(Locale.INGAME_MENU_RESTART), true, Restart);
            button.posX = (int) (Constants.TARGET_WIDTH / 2 - button.imageNormal.Width() / 2);
            button.posY = currentMenuHeight;
            currentMenuHeight += (int) (button.imageNormal.Height() + 3);
            gameOverMenuEntities.Add(button);

            // The restart pose image sits centered below the restart button. It is wrapped in a
            // DrawableEntity owned by this state rather than by Game.
            var sprite = new Sprite(restartPose);
            var spriteRect = sprite.GetLocalBounds();
            sprite.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - spriteRect.Width / 2), currentMenuHeight);
            // The height is advanced here but not read afterwards.
            currentMenuHeight += (int) (spriteRect.Height + 3) + 20;
            gameOverMenuEntities.Add(new DrawableEntity(this, sprite));

            // Pause button
            var normal = Game.LoadTexture(Constants.ASSET_BUTTON_PAUSE_NORMAL);
            var down = Game.LoadTexture(Constants.ASSET_BUTTON_PAUSE_DOWN);
            var hover = Game.LoadTexture(Constants.ASSET_BUTTON_PAUSE_HOVER);
            // Kept outside all menu lists. The mouse handlers feed it directly whenever the game
            // is neither ended nor paused.
            pauseButton = new ButtonWithDelegate(Game, normal, down, hover, "", true, Pause);
            // Anchored to the bottom-right corner with a 5 pixel margin.
            pauseButton.posX = (int) (Constants.TARGET_WIDTH - pauseButton.imageNormal.Width() - 5);
            pauseButton.posY = (int) (Constants.TARGET_HEIGHT - pauseButton.imageNormal.Height() - 5);

            // The cursor stays hidden during play. Pause and GameOver show it, and Resume hides it
            // again.
            Game.Window.SetMouseCursorVisible(false);
        }

        /** Update data for next frame. */
        public override void Update(float elapsedTime) {
            // It would be bad if the kinect thread tried to access a disposed window or something.
            lock (kinectThreadLocker) {
                // After TearDown has set the flag, updates are skipped entirely, even if the
                // Kinect thread is still delivering data.
                if (tearingDown) return;
                // Edge detection means a sound plays only on a change. A player dropping out plays
                // the not-recognized sound, and returning plays Resume, even while paused or
                // ended, because this runs before the stopped check.
                if (waitingForPlayer != waitingForPlayerLastFrame) {
                    SoundManager.Instance.PlaySound(waitingForPlayer ? SoundEvent.PauseBecausePlayerIsNotRecognizedAnymore : SoundEvent.Resume);
                    waitingForPlayerLastFrame = waitingForPlayer;
                }

                // Only do lower part of this function if not paused.
                if (stopped) return;

                ThreadsafeUpdate();

                // Entities update before spawning, so a collectible spawned this frame first
                // updates on the next frame.
                this.Entities.Update(elapsedTime);
                SpawnPowerUps(elapsedTime);
            }
        }

        /// <summary>
        /// Grows only in frames where play is not stopped, so paused or waiting time does not count
        /// toward the next spawn.
        /// </summary>
        private float timeSinceLastPowerUpSpawn;

        public Random Random = new Random();

        /// <summary>
        /// Adds at most one collectible per frame. The timer resets to 0 rather than subtracting
        /// the delay, so any overshoot is dropped. Random.Next(n) returns 0 to n-1, so if MIN were
        /// 100 and MAX 700, x would range from 100 to 699. Y starts at -64, above the top edge.
        /// </summary>
        private void SpawnPowerUps(float elapsedTime) {
            timeSinceLastPowerUpSpawn += elapsedTime;
            if (timeSinceLastPowerUpSpawn >= Constants.COLLECTIBLE_SPAWN_DELAY) {
                Entities.Add(new Collectible(this, new Vector2f(Constants.POWER_UP_MIN_X_POSITION + Random.Next(Constants.POWER_UP_MAX_X_POSITION - Constants.POWER_UP_MIN_X_POSITION), -64)));
                timeSinceLastPowerUpSpawn = 0;
            }
        }

        /** Draw all entities. */
        public override void Draw() {
            // Call SetGameOverText if Text hasn't be set yet.
            if (ended && !gameOverTextSet) {
                // GameOver only records the winner. The text is filled in here on the first Draw
                // after the game ended, and only once.
                SetGameOverText();
            }
            // Draw order: background, then the input controller's own drawing, then entities and
            // any overlay menu on top.
            DrawBackground();
            PlayerInputController.Draw(Window);
            DrawForeground();
        }


        private void ThreadsafeUpdate() {
        }

        /** Event to handle keyboard input. */
        protected void OnKeyPressed(object sender, KeyEventArgs e) {
            // While ended or paused, N or R restarts. P or Escape resumes only when paused, so on
            // the game over screen those keys do nothing. In all other cases, including while
            // waiting for players, P or Escape pauses.
            if (ended || paused) {
                switch (e.Code) {
                    case SFML.Window.Keyboard.Key.N:
                    case SFML.Window.Keyboard.Key.R:
                        Restart();
                        break;
                    case SFML.Window.Keyboard.Key.P:
                    case SFML.Window.Keyboard.Key.Escape:
                        if (paused) Resume();
                        break;
                }
            } else if (e.Code == SFML.Window.Keyboard.Key.P || e.Code == SFML.Window.Keyboard.Key.Escape) {
                Pause();
            }
        }

        /// <summary>
        /// Public way to restart that has no effect unless the game has ended.
        /// </summary>
        public void RestartIfGameOver() {
            if (!ended) return;
            Restart();
        }

        /** Restarts game. */
        protected void Restart() {
            // Builds a fresh state with the same config, so all flags, entities and timers start
            // over.
            Game.SwitchToGameState(new PlayState(Game, config));
        }

        /** Closes application. */
        protected void Exit() {
            // Killing the process ends it at once, without running TearDown or any other cleanup.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /** Pause game. */
        protected void Pause() {
            lock (kinectThreadLocker) {
                // Ignored after game over or during teardown. Calling it while already paused
                // replays the pause sound.
                if (ended || tearingDown) return;
                paused = true;
                SoundManager.Instance.PlaySound(SoundEvent.Pause);
                Game.Window.SetMouseCursorVisible(true);
            }
        }

        /** Resume game. */
        protected void Resume() {
            lock (kinectThreadLocker) {
                // Mirrors Pause. Once ended, the game cannot be resumed, only restarted.
                if (ended || tearingDown) return;
                paused = false;
                SoundManager.Instance.PlaySound(SoundEvent.Resume);
                Game.Window.SetMouseCursorVisible(false);
            }
        }

        /** Draw all entities. */
        public void DrawBackground() {
            EntitiesBackground.Draw(Window);
        }

        /** Draw all entities. */
        public void DrawForeground() {
            // Entities are drawn first so the chosen overlay covers them. The game over screen
            // takes priority over pause, and pause over waiting.
            Entities.Draw(Window);
            if (ended) {
                gameOverMenuEntities.Draw(Game.Window);
            } else if (paused) {
                pauseMenuEntities.Draw(Game.Window);
            } else if (waitingForPlayer) {
                waitingForPlayerMenuEntities.Draw(Game.Window);
            }
        }

        /** Event to handle mouse button pressed input. */
        private void OnMouseButtonPressed(int x, int y) {
            if (ended) {
                // Uses the same priority as drawing. Only MenuEntity items receive clicks, so the
                // overlay, window and text entities are skipped.
                gameOverMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMousePressed(x, y); });
            } else if (paused) {
                pauseMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMousePressed(x, y); });
            } else if (waitingForPlayer) {
                waitingForPlayerMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMousePressed(x, y); });
            }
            // The pause button also reacts while waiting for players, because only ended and
            // paused exclude it.
            if (!ended && !paused) pauseButton.OnMousePressed(x, y);
        }

        /** Event to handle mouse button released input. */
        private void OnMouseButtonReleased(int x, int y) {
            if (ended) {
                gameOverMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseReleased(x, y); });
            } else if (paused) {
                pauseMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseReleased(x, y); });
            } else if (waitingForPlayer) {
                waitingForPlayerMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseReleased(x, y); });
            }
            // Released events follow the same rule as presses, so a press and its release reach
            // the same set of items.
            if (!ended && !paused) pauseButton.OnMouseReleased(x, y);
        }

        /** Event to handle mouse moved input. */
        private void OnMouseMoved(int x, int y) {
            if (ended) {
                gameOverMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseMoved(x, y); });
            } else if (paused) {
                pauseMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseMoved(x, y); });
            } else if (waitingForPlayer) {
                waitingForPlayerMenuEntities.ForEach(e => { if (e is MenuEntity) ((MenuEntity) e).OnMouseMoved(x, y); });
            }
            // Hover updates follow the same gating as clicks.
            if (!ended && !paused) pauseButton.OnMouseMoved(x, y);
        }

        public override void TearDown() {
            lock (kinectThreadLocker) {
                // Set first and under the lock. After TearDown returns, Update, Pause, Resume and
                // GameOver all return without effect.
                tearingDown = true;
                WrappedMouse mouse = Game.Mouse;
                mouse.EventMouseButtonPressed -= OnMouseButtonPressed;
                mouse.EventMouseButtonReleased -= OnMouseButtonReleased;
                mouse.EventMouseMoved -= OnMouseMoved;

                Window.KeyPressed -= OnKeyPressed;
                // The controller is null only if neither SetUpKinect nor SetUp ran for this state.
                if (PlayerInputController != null) {
                    PlayerInputController.TearDown();
                }
                if (debugKeyboardController != null) {
                    debugKeyboardController.TearDown();
                }
            }
        }

        public override void TearDownKinect(KinectSensor kinect) {

        }

        /// <summary>
        /// Records the winner and ends play. Holding the lock keeps this from interleaving with
        /// Update or a Pause in progress. A repeated call replays the sound and overwrites the
        /// winner.
        /// </summary>
        public void GameOver(PlayerPawn playerPawn) {
            lock (kinectThreadLocker) {
                if (tearingDown) return;
                SoundManager.Instance.PlaySound(SoundEvent.GameOver);
                winningPlayerPawn = playerPawn;
                ended = true;
                Game.Window.SetMouseCursorVisible(true);
            }
        }

        /** Sets text parameters for gameover text after all entities have been drawn. */
        private void SetGameOverText() {
            // Neither name has a trailing space, so both results read "... Player wins!". Any Order
            // other than 0 counts as the right side.
            gameOverScoreText.DisplayedString = (winningPlayerPawn.Order == 0 ? "Left Player" : "Right Player") + " wins!";
            // The text takes the winner's color.
            gameOverScoreText.Color = winningPlayerPawn.Color;
            FloatRect rect = gameOverScoreText.GetRect();
            // Recenters horizontally to fit the new string's width and keeps the Y chosen during
            // menu layout.
            gameOverScoreText.Position = new Vector2f((int) (Constants.TARGET_WIDTH / 2 - rect.Width / 2), gameOverScoreText.Position.Y);
            // Marks the text as done so Draw calls this at most once per game over.
            gameOverTextSet = true;
        }
    }

}
