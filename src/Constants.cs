using KinectArtillery.Main.Helper;
using KinectArtillery.Main.Kinect;
using System.IO;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main
{
    public static class Constants
    {
        #region TWEAKABLE

        /// <summary>
        /// Global debug switch.
        /// </summary>
        public static readonly bool DEBUG = false;

        /// <summary>
        /// Debug variable to allow starting in fullscreen. Only used
        /// if debug is enabled.
        /// </summary>
        public static readonly bool DEBUG_FULLSCREEN = false;

        /// <summary>
        /// Uses the default window style instead of the fullscreen style.
        /// </summary>
        public static readonly bool DEBUG_FULLSCREEN_WINDOW = DEBUG;

        /// <summary>
        /// Causes a delay of at least one second for playing a sound. Shows
        /// dropbox at the right side.
        /// </summary>
        public static readonly bool DEBUG_SOUND_DROPBOX = false;

        /// <summary>
        /// Recreates sound and music everytime you enter a game state.
        /// </summary>
        public static readonly bool DEBUG_RELOAD_SOUND_EVERY_TIME = DEBUG_SOUND_DROPBOX && DEBUG;

        /// <summary>
        /// Shows the shield line. Should be false if SHOW_SHIELD is false;
        /// </summary>
        public static readonly bool DEBUG_SHOW_SHIELD_LINE = true;

        /// <summary>
        /// Shows a circle around every collectible and projectile, matching
        /// the radius.
        /// </summary>
        public static readonly bool DEBUG_SHOW_ENTITY_RADIUS = false;

        /// <summary>
        /// Shows skeletons instead of the player object.
        /// </summary>
        public static readonly bool DEBUG_SHOW_SKELETONS = false;

        // ShotDelayTime in seconds.
        public const float SHOT_DELAY = 1.2f;

        // The start health of each player.
        public const int PLAYER_START_HEALTH = 10;

        // The score needed to win.
        public const int PLAYER_WIN_SCORE = 10;

        // Collectible spawn delay in seconds.
        public const float COLLECTIBLE_SPAWN_DELAY = 1.75f;

        // Projectile movement values.
        public const float PROJECTILE_SPEED = 500.0f;
        /// <summary>
        /// Pixels per second squared, added to a projectile's downward speed each second; at 500
        /// px/s launch speed it bounds how far a shot can arc.
        /// </summary>
        public const float GRAVITY = 260.0f;

        // Gun properties.
        public static readonly string[] ASSETS_GUN = { "weapon01.png", "weapon02.png", "weapon03.png" };
        public const float ASSET_GUN_SCALE = 1.5f;

        // Projectile properties.
        public const float PROJECTILE_RADIUS = 26.0f;
        public const string ASSET_PROJECTILE = "bullet04.png";
        public const float ASSET_PROJECTILE_SCALE = 1.5f;

        // Shield properties.
        public const float SHIELD_LENGTH = 100f;
        public const string ASSET_SHIELD = "weapon02.png";
        public const float ASSET_SHIELD_SCALE = 0.5f;
        public const bool SHOW_SHIELD = false;

        // Collectible properties.
        public const float COLLECTIBLE_RADIUS = 26.0f;
        public const string ASSET_COLLECTIBLE = "star.png";
        public const float ASSET_COLLECTIBLE_SCALE = 0.5f;
        /// <summary>
        /// Collectibles spawn only between these x values, inside the 1024 pixel wide target area.
        /// </summary>
        public const int POWER_UP_MIN_X_POSITION = 307;
        public const int POWER_UP_MAX_X_POSITION = 716;
        public const float COLLECTIBLE_SPEED = 300.0f;

        // Player properties.
        public static Color[] PLAYER_COLORS = { Color.Red, Color.Green };

        // Music properties.
        public const string ASSET_MUSIC = "Kevin MacLeod - Failing Defense.ogg";
        public const float MUSIC_VOLUME = 20.0f;

        // Fullscreen
        public const uint TARGET_WIDTH = 1024;

        /// <summary>
        /// Every view is built around this 1024x768 area, so positions in game code refer to these
        /// coordinates whatever the screen size.
        /// </summary>
        public const uint TARGET_HEIGHT = 768;

        /// <summary>
        /// This value is not read by the window setup in Game, which always starts upscaled when
        /// the screen allows it.
        /// </summary>
        public const bool FULLSCREEN_DEFAULT_UPSCALED = true;

        #endregion TWEAKABLE

        #region ASSETS

        // Paths.
        public const string FOLDER_BASE = "data";

        /// <summary>
        /// Paths are relative, so they resolve against the process working directory, not the
        /// executable location.
        /// </summary>
        public static readonly string FOLDER_IMAGES = Path.Combine(FOLDER_BASE, "images");
        public static readonly string FOLDER_FONTS = Path.Combine(FOLDER_BASE, "fonts");
        public static readonly string FOLDER_SOUNDS = Path.Combine(FOLDER_BASE, "sounds");
        public static readonly string FOLDER_MUSIC = Path.Combine(FOLDER_BASE, "music");
        
        // Fonts
        public const string STANDARD_FONT = "LinBiolinum_aS.ttf";
        public const uint STANDARD_FONT_VERY_BIG = 48;
        public const uint STANDARD_FONT_BIG = 32;
        public const uint STANDARD_FONT_NORMAL = 18;

        public const string ASSET_RESTART_POSE = "restart_pose.png";
        public const string ASSET_BORDER = "border_a.png";
        public const string ASSET_BORDER_POPUP_DISPLAY = "border_b.png";
        public const int BORDER_SIZE = 28;

        // Negative numbers are allowed.
        public const int BORDER_INNER_OFFSET = -18;
        public const int BORDER_OUTER_OFFSET = 4;

        public const int BALANCE_BAR_HEIGHT = 47;
        public const string ASSET_BG_PATTERN = "team_tetris_bg_pattern.png";
        public const string ASSET_WINDOW_PATTERN = "team_tetris_bg_pattern_pause.png";
        public const string ASSET_TOKENS = "team_tetris_tokens.png";
        /// <summary>
        /// Must equal the number of token images in the tokens texture, or frames will be cut at
        /// the wrong positions.
        /// </summary>
        public const int ASSET_TOKENS_COUNT = 7;

        public const string ASSET_OVERLAY = "pause_overlay.png";

        #region BUTTON_IMAGES

        public const string ASSET_BUTTON_A_DOWN = "button_a_down.png";
        public const string ASSET_BUTTON_A_HOVER = "button_a_hover.png";
        public const string ASSET_BUTTON_A_NORMAL = "button_a_normal.png";

        public const string ASSET_BUTTON_C_DOWN = "button_c_down.png";
        public const string ASSET_BUTTON_C_HOVER = "button_c_hover.png";
        public const string ASSET_BUTTON_C_NORMAL = "button_c_normal.png";

        public const string ASSET_BUTTON_PAUSE_DOWN = "button_pause_down.png";
        public const string ASSET_BUTTON_PAUSE_HOVER = "button_pause_hover.png";
        public const string ASSET_BUTTON_PAUSE_NORMAL = "button_pause_normal.png";

        public const string ASSET_CHECKBOX_NORMAL = "checkbox_box_normal.png";
        public const string ASSET_CHECKBOX_MARKED = "checkbox_mark_normal.png";
        public const string ASSET_CHECKBOX_NORMAL_HOVER = "checkbox_box_hover.png";
        public const string ASSET_CHECKBOX_MARKED_HOVER = "checkbox_mark_hover.png";

        #endregion BUTTON_IMAGES

        #endregion ASSETS

        #region TEXT

        public const uint TEXT_HORIZONTAL_SPACE = 0;
        public const uint TEXT_VERTICAL_SPACE = 0;
        
        #endregion TEXT

        #region KINECT

        /// <summary>
        /// The camera type used for manual skeleton to mouse position conversion.
        /// Depth e.g. was sometimes shifted in x and/or y position.
        /// 
        /// Unit32 was used at first and manual tracking was jittery.
        /// </summary>
        public const KinectHelper.CameraType DEFAULT_CONVERSION_CAMERA_TYPE = KinectHelper.CameraType.Depth; 

        #endregion KINECT
    }
}
