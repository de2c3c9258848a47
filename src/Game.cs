using SFML.Window;
using System.Threading;
using System.Diagnostics;
using SFML.Graphics;
using System.IO;
using KinectArtillery.Main.States;
using KinectArtillery.Main.States.Play;
using KinectArtillery.Main.Kinect;
using System.Windows.Forms;
using System.Collections.Generic;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using System;
using System.Runtime.Serialization;
using KinectArtillery.Main.Helper;
using View = SFML.Graphics.View;

namespace KinectArtillery.Main
{
    public class Game
    {
        #region GameState

        private GameState _currentGameState;
        private GameState nextGameState;

        public RenderWindow Window { get; protected set; }

        public WrappedMouse Mouse { get; private set; }

        #endregion GameState

        #region Cache

        private Dictionary<string, Texture> cacheTextures;
        
        private Dictionary<string, Font> cacheFonts;

        #endregion Cache

        #region Kinect

        private KinectController kinectController;

        #endregion Kinect

        #region Timing

        private System.Threading.Timer closeWindowTimer;

        #endregion Timing

        #region Random

        private Random random;

        #endregion Random

        #region Options

        public OptionsData Options { get; private set; }

        #endregion

        #region Upscaling
        private View viewPixelPerfect;
        private View viewUpscaled;
        private View viewDownscaled;

        private bool _upscaled;
        #endregion Upscaling

        #region Constructors

        /// <summary>
        /// Load resources, kinect and store constructor related stuff in variable.
        /// </summary>
        public Game()
        {
            // Random is not thread safe; Random<T> is expected to be called from the game loop
            // thread only.
            random = new Random();

            // Load options and set them.
            Options = OptionsData.Load();

            Locale.Initialize(Locale.Language.En);

            SoundManager.Initialize(this);
            SoundManager.Instance.SettingsUpdated();

            // Create a kinect controller.
            kinectController = new KinectController();

            // Wait till a kinect is ready, if needed.
            while (!kinectController.Ready)
            {
                // Try to register a kinect.
                kinectController.RegisterKinect();

                // If it doesn't work, throw an error.
                if (!kinectController.Ready)
                {
                    // In debug the game continues without a Kinect, so any code touching
                    // kinectController.Kinect must check Ready first.
                    if (Constants.DEBUG)
                    {
                        System.Console.WriteLine(kinectController.LastErrorMessage);
                        break;
                    }
                    else
                    {
                        DialogResult result = MessageBox
                            .Show(
                                kinectController.LastErrorMessage,
                                kinectController.LastErrorMessageTitle,
                                MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Error);
                        
                        // If we don't want to try again, close the game.
                        if (result == DialogResult.Cancel)
                        {
                            // Leaves Window null; Run checks for that and returns at once instead
                            // of starting the loop.
                            return;
                        }
                    }
                }
            }

            // Switch for usable resolution.
            bool fullscreen = true;
            bool resolutionUpscalable = true;
            bool resolutionOnlyPixelPerfect = false;

            // Use debug mode.
            if(Constants.DEBUG)
            {
                fullscreen = Constants.DEBUG_FULLSCREEN;
            }

            // Create window in fullscreen.
            if(fullscreen)
            {
                // Choose the fullscreen style, that usually has nothing in the background
                Styles style = Styles.Fullscreen;

                VideoMode vm = VideoMode.DesktopMode;
                uint windowWidth = vm.Width;
                uint windowHeight = vm.Height;

                if (Constants.DEBUG_FULLSCREEN_WINDOW)
                {
                    style = Styles.Default;
                }

                // Create the window.
                Window = new RenderWindow(new VideoMode(windowWidth, windowHeight), Locale.Get(Locale.TITLE), style);

                // For 1024x768 this is about 1.333; wider screens such as 1920x1080 (1.778) get
                // extra width, taller ones extra height.
                float ratioDefault = (float)Constants.TARGET_WIDTH / Constants.TARGET_HEIGHT;

                // Calculate ratio.
                float ratio = (float)windowWidth / windowHeight;

                // A screen equal to the target in one dimension is neither upscalable nor
                // downscale only; it then gets just the pixel perfect view.
                if (windowWidth <= Constants.TARGET_WIDTH || windowHeight <= Constants.TARGET_HEIGHT)
                {
                    // If a dimension isn't bigger than what we output,
                    // there's no room to upscale.
                    resolutionUpscalable = false;

                    // If a dimension is smaller, only a downscaled view fits.
                    resolutionOnlyPixelPerfect = windowWidth < Constants.TARGET_WIDTH || windowHeight < Constants.TARGET_HEIGHT;
                }

                if (resolutionUpscalable || resolutionOnlyPixelPerfect)
                {
                    float newWidth = Constants.TARGET_WIDTH;
                    float newHeight = Constants.TARGET_HEIGHT;

                    // Example 1920x1080: width grows to 768 * 1.778 = 1365.3, so the view starts
                    // at x = (int)((1024 - 1365.3) / 2) = -170 and is centered.
                    if (ratio > ratioDefault)
                    {
                        // If ratio is bigger, the height stays the same
                        // and the width is extended accordingly.
                        newWidth = newHeight * ratio;
                    }
                    else
                    {
                        // If the ratio is smaller the width stays the same
                        // and the height is extended accordingly.
                        newHeight = newWidth / ratio;
                    }

                    // Truncate to whole pixels.
                    View view = new View(new FloatRect(
                        (int) ((Constants.TARGET_WIDTH - newWidth) / 2.0f),
                        (int) ((Constants.TARGET_HEIGHT - newHeight) / 2.0f),
                        newWidth,
                        newHeight
                    ));

                    if(resolutionUpscalable)
                    {
                        viewUpscaled = view;
                    }
                    else
                    {
                        viewDownscaled = view;
                    }
                }

                // Center a view of the window's own size for pixel perfect rendering.
                if (!resolutionOnlyPixelPerfect)
                {
                    // The integer cast happens before the division; the unsigned subtraction
                    // underflows when the window is bigger than the target, and the cast back to
                    // int restores the negative offset. Example 1920x1080: x = (1024 - 1920) / 2 =
                    // -448.
                    viewPixelPerfect = new View(new FloatRect(
                        (int) (Constants.TARGET_WIDTH - windowWidth) / 2,
                        (int) (Constants.TARGET_HEIGHT - windowHeight) / 2,
                        windowWidth,
                        windowHeight
                    ));
                }

                // Start with upscaled rendering.
                Upscaled = true;
            }
            // Create window in windowed mode.
            else
            {
                Window = new RenderWindow(
                       new VideoMode(Constants.TARGET_WIDTH, Constants.TARGET_HEIGHT),
                       "Kinect Artillery",
                       SFML.Window.Styles.Close
                    );
            }
            Window.Closed += new EventHandler(OnClose);
            Window.SetVerticalSyncEnabled(true);

            // Create resource cache.
            cacheTextures = new Dictionary<string, SFML.Graphics.Texture>();
            cacheFonts = new Dictionary<string, Font>();

            // Use a wrapped mouse as input.
            Mouse = new NonKinectMouse(Window);
            
            // Preload all sounds
            SoundManager.Instance.PreloadSounds();

            PlayStateConfig playConfig = new PlayStateConfig();

            // Assigning through the property runs SetUpKinect and SetUp on the first state.
            CurrentGameState = new PlayState(this, playConfig);
        }

        #endregion Constructors

        #region Update methods

        /// <summary>
        /// The main game loop that updates and draws.
        /// 
        /// Loops while the window is open.
        /// </summary>
        public void Run()
        {
            if (Window == null)
            {
                return;
            }

            // Create a timer for the loop.
            Stopwatch watch = new Stopwatch();

            // Loop while window is open.
            while (Window.IsOpen())
            {
                // Switch the game state.
                if(nextGameState != null)
                {
                    // States change only here, between frames, so a state that asks for a switch
                    // during its Update finishes the rest of that frame first.
                    CurrentGameState = nextGameState;
                    nextGameState = null;
                }

                // Handle window events.
                Window.DispatchEvents();

                // DispatchEvents can fire Closed and run TearDown; touching the closed window
                // after that would fail.
                if (!Window.IsOpen())
                {
                    // Return if the window is no longer open.
                    return;
                }

                // Update the game tick.
                CurrentGameState.Update((float)watch.Elapsed.TotalSeconds);
                // Restarting after Update means the first frame gets a delta of 0 and each later
                // delta includes the draw and display time of the previous frame.
                watch.Restart();

                if (!Window.IsOpen())
                {
                    // Return if the window is no longer open.
                    return;
                }

                // Clear the window. Useful for moving windows.
                Window.Clear();

                // Draw the new stuff.
                CurrentGameState.Draw();

                // Display the new image.
                Window.Display();
            }
        }

        /// <summary>
        /// Sets the next game state for switching.
        /// </summary>
        /// <param name="gameState"></param>
        public void SwitchToGameState(GameState gameState)
        {
            nextGameState = gameState;
        }

        #endregion Update methods

        #region Getters/Setters

        private GameState CurrentGameState
        {
            get { return _currentGameState; }
            // The old state is torn down before the new one is set up; the Kinect hooks are
            // removed after TearDown and added before SetUp.
            set
            {
                if (_currentGameState != null)
                {
                    _currentGameState.TearDown();
                    if (kinectController.Ready)
                    {
                        _currentGameState.TearDownKinect(kinectController.Kinect);
                    }
                }

                _currentGameState = value;

                if (_currentGameState != null)
                {
                    if (kinectController.Ready)
                    {
                        _currentGameState.SetUpKinect(kinectController.Kinect);
                    }

                    _currentGameState.SetUp();
                }
            }
        }

        #endregion Getters/Setters

        #region Closing/Destructors

        public void Close()
        {
            TearDown();
        }

        protected void OnClose(object sender, EventArgs e)
        {
            TearDown();
        }

        protected void TearDown()
        {
            Mouse.TearDown();
            
            // The timer is armed before the Kinect shutdown; if that or the window close has not
            // finished within 5 seconds, the process is killed.
            StartForceCloseTimer();

            kinectController.TearDown();

            CloseWindow();
        }

        private void StartForceCloseTimer()
        {
            // Runs on a thread pool thread, not the game loop thread.
            closeWindowTimer = new System.Threading.Timer((obj) =>
            {
                ForceCloseWindow();
            }, null, 5000, Timeout.Infinite);
        }

        private void ForceCloseWindow()
        {
            closeWindowTimer.Dispose();
            closeWindowTimer = null;

            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void CloseWindow()
        {
            if(closeWindowTimer != null)
            {
                closeWindowTimer.Dispose();
                closeWindowTimer = null;
            }

            // Unhooking first keeps Window.Close from raising Closed and running TearDown a second
            // time.
            Window.Closed -= new EventHandler(OnClose);

            Window.Close();
        }

        #endregion Closing/Destructors

        #region Caching data

        /// <summary>
        /// Caches a texture. Returns the texture if it's already cached.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public Texture LoadTexture(string path)
        {
            // The key is the path relative to the images folder; the same file under a different
            // spelling is loaded twice.
            if (cacheTextures.ContainsKey(path))
            {
                return cacheTextures[path];
            }

            Texture newTexture = new Texture(Path.Combine(Constants.FOLDER_IMAGES, path));

            cacheTextures[path] = newTexture;

            return newTexture;
        }

        /// <summary>
        /// Caches a font. Returns the font itself if it's already cached.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public Font LoadFont(string path)
        {
            if (cacheFonts.ContainsKey(path))
            {
                return cacheFonts[path];
            }

            Font newFont = new Font(Path.Combine(Constants.FOLDER_FONTS, path));

            cacheFonts[path] = newFont;

            return newFont;
        }

        #endregion Caching data

        #region Random

        public T Random<T>(T[] array)
        {
            // Throws on an empty array, because Next(0) returns 0 and index 0 does not exist.
            return array[random.Next(array.Length)];
        }

        #endregion Random

        #region Upscaling

        /// <summary>
        /// Is the window big enough?
        /// </summary>
        public Boolean Upscalable {
            get {
                return viewUpscaled != null;
            }
        }

        /// <summary>
        /// Toggles the up-scaled rendering.
        /// </summary>
        public Boolean Upscaled {
            get {
                return _upscaled && Upscalable;
            }
            set {
                // The stored flag stays false, so Upscaled keeps reading false. viewPixelPerfect
                // is null only when the screen is smaller than the target, and then viewDownscaled
                // is set.
                if (!Upscalable)
                {
                    // Window is too small display upscaled.
                    Window.SetView(viewPixelPerfect ?? viewDownscaled);
                    return;
                }

                _upscaled = value;

                if (_upscaled)
                {
                    Window.SetView(viewUpscaled);
                }
                else
                {
                    Window.SetView(viewPixelPerfect);
                }
            }
        }

        #endregion Upscaling

        #region Options

        /// <summary>
        /// The file name and the SoundActive and MusicActive keys must stay the same, or existing
        /// option files will no longer load and defaults will be used.
        /// </summary>
        [Serializable]
        public class OptionsData : ISerializable
        {
            // Name of the options file.
            private const string FILENAME = "OptionsData2";

            // The options available.
            private bool _soundActive;
            private bool _musicActive;

            /// <summary>
            /// Initialize a new options data object with default values.
            /// </summary>
            private OptionsData()
            {
                // Set default audio values.
                _soundActive = true;
                _musicActive = true;
            }

            /// <summary>
            /// Construct the OptionsData from a serialized SerializationEntry.
            /// </summary>
            /// <param name="info"></param>
            /// <param name="context"></param>
            public OptionsData(SerializationInfo info, StreamingContext context)
            {
                // Load audio.
                _soundActive = info.GetBoolean("SoundActive");
                _musicActive = info.GetBoolean("MusicActive");
            }

            /// <summary>
            /// Loads the options data. If it fails it returns
            /// a the default options.
            /// </summary>
            /// <returns>The options file.</returns>
            public static OptionsData Load()
            {
                // Any read failure, including a missing or corrupt file or a type rejected by the
                // binder, falls back to the defaults.
                OptionsData optionsData = null;
                try
                {
                    optionsData = SerializationHelper.DeserializeObject(FILENAME) as OptionsData;
                }
                catch
                { }

                // Check if an error happened.
                if (optionsData == null)
                {
                    optionsData = new OptionsData();
                }

                // Return the options.
                return optionsData;
            }

            /// <summary>
            /// Saves the options data to a file.
            /// </summary>
            public bool Save()
            {
                return SerializationHelper.SerializeObject(FILENAME, this);
            }

            /// <summary>
            /// Are the sounds activated.
            /// </summary>
            public bool SoundActive
            {
                get
                {
                    return _soundActive;
                }
                // Each real change is written to disk at once and pushed to the sound manager;
                // setting the same value again does nothing.
                set
                {
                    // Check if anything needs to be done.
                    if (_soundActive == value)
                        return;

                    // Check if the sound is disabled.
                    if (!value)
                    {
                        // Set the value.
                        _soundActive = value;

                        // Save the change.
                        Save();

                        // Update sound manager.
                        SoundManager.Instance.SettingsUpdated();
                    }
                    else
                    {
                        // Set the value.
                        _soundActive = value;

                        // Save the change.
                        Save();

                        // Update sound manager.
                        SoundManager.Instance.SettingsUpdated();
                    }
                }
            }

            /// <summary>
            /// Is the music activated.
            /// </summary>
            public bool MusicActive
            {
                get
                {
                    return _musicActive;
                }
                set
                {
                    // Check if anything needs to be done.
                    if (_musicActive == value)
                        return;

                    // Check if the music is disabled.
                    if (!value)
                    {
                        // Set the value.
                        _musicActive = value;

                        // Save the change.
                        Save();

                        // Update sound manager.
                        SoundManager.Instance.SettingsUpdated();
                    }
                    // Check if the music is enabled.
                    else
                    {
                        // Set the value.
                        _musicActive = value;

                        // Save the change.
                        Save();

                        // Update sound manager.
                        SoundManager.Instance.SettingsUpdated();
                    }
                }
            }

            /// <summary>
            /// Serializes the entry.
            /// </summary>
            /// <param name="info"></param>
            /// <param name="context"></param>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // Save audio.
                info.AddValue("SoundActive", _soundActive);
                info.AddValue("MusicActive", _musicActive);
            }
        }

        #endregion Options
    }
}
