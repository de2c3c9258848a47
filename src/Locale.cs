/*
 * Holds the game's user-facing text in German and English and looks it up by key. The string
 * constants are the keys, and Initialize fills one dictionary per language. SwitchLanguage changes
 * which dictionary Get reads, and the params overload of Get runs the looked-up text through
 * String.Format. Initialize must run before any Get, because languagesMap stays null until then.
 * SwitchLanguage only changes the selected language and rebuilds nothing.
 */
using System;
using System.Collections.Generic;

namespace KinectArtillery.Main
{
    /// <summary>
    /// Static, so the chosen language and the tables are shared by the whole process. Text a caller
    /// has already fetched keeps the language that was active when it was fetched.
    /// </summary>
    public static class Locale
    {
        /// <summary>
        /// Each key's value is its own name, so a key with no entry shows on screen as its name in
        /// brackets, e.g. Get(TITLE) would give "[TITLE]" if no text had been set for it.
        /// </summary>
        public const string TITLE = "TITLE";
        public const string WAITING_FOR_A_PLAYER = "WAITING_FOR_A_PLAYER"; // Auf Mitspieler warten
        public const string GAME_OVER = "GAME_OVER";
        public const string GAME_OVER_SCORE = "GAME_OVER_SCORE";
        public const string PAUSED = "PAUSED";

        public const string BALANCE_BAR_HEADLINE = "BALANCE_BAR_HEADLINE";
        public const string MUNITION_HEADLINE = "MUNITION_HEADLINE";
        public const string ROLE_SWITCH = "ROLE_SWITCH";
        public const string ROLE_PUSHES = "ROLE_PUSHES";
        public const string ROLE_ROTATES = "ROLE_ROTATES";

        // Menu
        public const string BUTTON_START_GAME = "BUTTON_START_GAME";
        public const string BUTTON_BACK = "BUTTON_BACK";
        public const string BUTTON_EXIT = "BUTTON_EXIT";
        public const string PLAYER_LEFT = "PLAYER_LEFT";
        public const string PLAYER_RIGHT = "PLAYER_RIGHT";

        public const string INGAME_MENU_CONTINUE = "INGAME_MENU_CONTINUE";
        public const string INGAME_MENU_RESTART = "INGAME_MENU_RESTART";
        public const string INGAME_MENU_BACK_TO_MENU = "INGAME_MENU_BACK_TO_MENU";

        public const string GAME_MODE_SELECTION = "GAME_MODE_SELECTION";
        public const string GAME_MODE_POSTURES = "GAME_MODE_POSTURES";
        public const string GAME_MODE_GESTURES = "GAME_MODE_GESTURES";

        public const string MENU_TITLE_POSTURES = "MENU_TITLE_POSTURES";
        public const string MENU_TITLE_GESTURES = "MENU_TITLE_GESTURES";

        public const string MENU_FIELD_SIZE = "MENU_FIELD_SIZE";
        public const string MENU_FIELD_WIDTH = "MENU_FIELD_WIDTH";
        public const string MENU_FIELD_HEIGHT = "MENU_FIELD_HEIGHT";

        public const string MENU_DIFFICULTY = "MENU_DIFFICULTY";
        public const string MENU_DIFFICULTY_EASY = "MENU_DIFFICULTY_EASY";
        public const string MENU_DIFFICULTY_AVERAGE = "MENU_DIFFICULTY_AVERAGE";
        public const string MENU_DIFFICULTY_HARD = "MENU_DIFFICULTY_HARD";

        public const string MENU_ON_OFF = "MENU_ON_OFF";
        public const string MENU_SEED = "MENU_SEED";
        public const string MENU_LAST_SEED = "MENU_LAST_SEED";

        public const string MENU_SCALE_DEFLECTION = "MENU_SCALE_DEFLECTION";
        public const string MENU_MUNITIONS_AMOUNT = "MENU_MUNITIONS_AMOUNT";

        public const string MENU_PAUSE_POSTURE = "MENU_PAUSE_POSTURE";

        public const string MENU_MODE_SINGLEPLAYER = "MENU_MODE_SINGLEPLAYER";
        public const string MENU_MODE_SPLITROLES = "MENU_MODE_SPLITROLES";
        public const string MENU_MODE_SCALE = "MENU_MODE_SCALE";
        public const string MENU_MODE_DOUBLESTONES = "MENU_MODE_DOUBLESTONES";
        public const string MENU_MODE_COLLISION = "MENU_MODE_COLLISION";

        public const string MENU_SOUND_CHECKBOX = "MENU_SOUND_CHECKBOX";
        public const string MENU_UPSCALE_CHECKBOX = "MENU_UPSCALE_CHECKBOX";

        public const string KINECT_ERROR_NO_KINECT_FOUND_TITLE = "KINECT_ERROR_NO_KINECT_FOUND_TITLE";
        public const string KINECT_ERROR_NO_KINECT_FOUND = "KINECT_ERROR_NO_KINECT_FOUND";
        public const string KINECT_ERROR_STATUS_TITLE = "KINECT_ERROR_STATUS_TITLE";
        /// <summary>
        /// Uses the same string as KINECT_ERROR_NO_KINECT_FOUND, so Get with this key returns the
        /// no-Kinect-found message and needs no entry of its own.
        /// </summary>
        public const string KINECT_ERROR_STATUS_DISCONNECTED = "KINECT_ERROR_NO_KINECT_FOUND";
        public const string KINECT_ERROR_STATUS_ERROR = "KINECT_ERROR_STATUS_ERROR";
        public const string KINECT_ERROR_STATUS_NOT_POWERED = "KINECT_ERROR_STATUS_NOT_POWERED";
        public const string KINECT_ERROR_STATUS_NOT_READY = "KINECT_ERROR_STATUS_NOT_READY";
        public const string KINECT_ERROR_STATUS_INSUFFICIENT_BANDWIDTH = "KINECT_ERROR_STATUS_INSUFFICIENT_BANDWIDTH";
        public const string KINECT_ERROR_STATUS_DEVICE_NOT_GENUINE = "KINECT_ERROR_STATUS_DEVICE_NOT_GENUINE";
        public const string KINECT_ERROR_STATUS_DEVICE_NOT_SUPPORTED = "KINECT_ERROR_STATUS_DEVICE_NOT_SUPPORTED";
        public const string KINECT_ERROR_STATUS_INITIALIZING = "KINECT_ERROR_STATUS_INITIALIZING";
        public const string KINECT_ERROR_CLOSE_FREEZE_TITLE = "KINECT_ERROR_CLOSE_FREEZE_TITLE";
        public const string KINECT_ERROR_CLOSE_FREEZE_MESSAGE = "KINECT_ERROR_CLOSE_FREEZE_MESSAGE";

        /// <summary>
        /// The enum names double as keys: Language.De.ToString() is "De", and the per-language loop
        /// in Initialize stores the language names under that key.
        /// </summary>
        public enum Language { De, En };
        /// <summary>
        /// German until Initialize or SwitchLanguage chooses otherwise.
        /// </summary>
        private static Language currentLanguage = Language.De;
        public static Language CurrentLanguage { get { return currentLanguage; } }
        /// <summary>
        /// The outer key is the language, and the inner dictionary maps a text key to its text in
        /// that language. It is null until Initialize runs.
        /// </summary>
        private static Dictionary<Language, Dictionary<string, string>> languagesMap;
        /// <summary>
        /// Builds both tables from scratch, so a second call throws away the old tables and
        /// anything added to them, then refills the same texts.
        /// </summary>
        public static void Initialize(Language currentLanguage)
        {
            Locale.currentLanguage = currentLanguage;
            languagesMap = new Dictionary<Language, Dictionary<string, string>>();
            // Add throws on a repeated key, but that cannot happen here because the map was
            // created one line earlier.
            languagesMap.Add(Language.De, new Dictionary<string, string>());
            languagesMap.Add(Language.En, new Dictionary<string, string>());

            // Per-language things
            foreach (Dictionary<string, string> dict in languagesMap.Values)
            {
                // Stored the same way in both tables, so a language list reads "English" and
                // "Deutsch" whichever language is active, e.g. Get("En") gives "English" while De
                // is selected too.
                dict[Language.En.ToString()] = "English";
                dict[Language.De.ToString()] = "Deutsch";
            }

            // Deutsch
            var de = languagesMap[Language.De];
            // The indexer overwrites rather than throws, so if one key is set twice the last text
            // wins.
            de[TITLE] = "Kinect-Tetris";
            de[WAITING_FOR_A_PLAYER] = "Warte auf Spieler";
            de[GAME_OVER] = "Game Over";
            // Placeholder text, so callers need the args overload: Get(GAME_OVER_SCORE, 120) gives
            // "Punkte: 120". The plain Get returns the text with "{0}" left in it.
            de[GAME_OVER_SCORE] = "Punkte: {0}";
            de[PAUSED] = "Pausiert";

            de[BALANCE_BAR_HEADLINE] = "Bewahrt das Gleichgewicht!";
            de[MUNITION_HEADLINE] = "Munition";
            de[ROLE_SWITCH] = "Rollenwechsel!";
            de[ROLE_PUSHES] = "Schiebt";
            de[ROLE_ROTATES] = "Rotiert";

            // Menu
            de[BUTTON_START_GAME] = "Spiel starten";
            de[BUTTON_BACK] = "Zurück";
            de[BUTTON_EXIT] = "Beenden";
            de[PLAYER_LEFT] = "Links";
            de[PLAYER_RIGHT] = "Rechts";

            de[INGAME_MENU_CONTINUE] = "Fortsetzen";
            de[INGAME_MENU_RESTART] = "Neustart";
            de[INGAME_MENU_BACK_TO_MENU] = "Verlassen";

            de[GAME_MODE_SELECTION] = "Auswahl des Spielmodus";
            de[GAME_MODE_POSTURES] = "Posen";
            de[GAME_MODE_GESTURES] = "Gesten";

            de[MENU_TITLE_POSTURES] = "Spielmodus: Posen";
            de[MENU_TITLE_GESTURES] = "Spielmodus: Gesten";

            de[MENU_FIELD_SIZE] = "Spielfeld:";
            // Needs two arguments: with De active, Get(MENU_FIELD_WIDTH, 4, 20) gives "Breite (4 -
            // 20)". Passing only one argument makes String.Format throw a FormatException.
            de[MENU_FIELD_WIDTH] = "Breite ({0} - {1})";
            de[MENU_FIELD_HEIGHT] = "Höhe ({0} - {1})";

            de[MENU_DIFFICULTY] = "Schwierigkeitsgrad:";
            de[MENU_DIFFICULTY_EASY] = "Leicht";
            de[MENU_DIFFICULTY_AVERAGE] = "Normal";
            de[MENU_DIFFICULTY_HARD] = "Schwer";

            // The trailing space is part of the text, so anything a caller appends follows after a
            // gap.
            de[MENU_ON_OFF] = "An/Aus: ";
            de[MENU_SEED] = "Zufallscode:";
            de[MENU_LAST_SEED] = "Letzter Zufallscode:";

            // The same two-argument rule as the field size texts applies here and to
            // MENU_MUNITIONS_AMOUNT.
            de[MENU_SCALE_DEFLECTION] = "Maximaler Ausschlag der Waage ({0} - {1}):";
            de[MENU_MUNITIONS_AMOUNT] = "Verfuegbare Munition ({0} - {1}):";

            de[MENU_PAUSE_POSTURE] = "Ruhepose erlaubt";

            de[MENU_MODE_SINGLEPLAYER] = "Einzelspieler";
            de[MENU_MODE_SPLITROLES] = "Rollenteilung";
            de[MENU_MODE_SCALE] = "Waage";
            de[MENU_MODE_DOUBLESTONES] = "Zwei Steine gleichzeitig";
            de[MENU_MODE_COLLISION] = "Steinkollision in der Luft";

            de[MENU_SOUND_CHECKBOX] = "Sound";
            de[MENU_UPSCALE_CHECKBOX] = "Vergrössern";

            // Kinect-Fehler
            de[KINECT_ERROR_NO_KINECT_FOUND_TITLE] = "Keine Kinect gefunden";
            de[KINECT_ERROR_NO_KINECT_FOUND] = "Keine Kinect gefunden. Überprüfen Sie bitte, ob die Kinect richtig angeschlossen ist und die Treiber installiert sind. Eventuell müssen sie ihren Computer neustarten, bevor sie die Kinect verwenden können.";
            de[KINECT_ERROR_STATUS_TITLE] = "Kinect nicht bereit";
            de[KINECT_ERROR_STATUS_ERROR] = "Ein unbekannter Fehler ist beim Verbinden mit der Kinect aufgetreten. Bitte überprüfen Sie die Verbindung und die Treiber.";
            de[KINECT_ERROR_STATUS_NOT_POWERED] = "Eine Kinect wurde gefunden, aber meldet, dass sie keinen Strom hat oder gerade am hochfahren ist. Überprüfen Sie den Netzstecker der Kinect, und versuchen sie es nach einiger Zeit erneut. Eventuell müssen sie nach der Erstinstallation des Treibers den Computer neustarten.";
            de[KINECT_ERROR_STATUS_NOT_READY] = "Eine Kinect wurde gefunden, ist aber nicht bereit. Überprüfen sie die Verbindung zur Kinect und versuchen Sie es erneut. Eventuell müssen sie nach der Erstinstallation des Treibers den Computer neustarten.";
            de[KINECT_ERROR_STATUS_INSUFFICIENT_BANDWIDTH] = "Die Kinect kann sich nicht initialisieren, weil die USB-Verbindung nicht die benötigte Bandbreite hat.";
            de[KINECT_ERROR_STATUS_DEVICE_NOT_GENUINE] = "Das angeschlossene Gerät meldet, dass es keine Kinect ist.";
            de[KINECT_ERROR_STATUS_DEVICE_NOT_SUPPORTED] = "Diese Kinect wird nicht unterstützt. Es handelt sich vermutlich um eine XBox-Kinect, die nur funktioniert, wenn das Kinect-SDK installiert ist.";
            de[KINECT_ERROR_STATUS_INITIALIZING] = "Die Kinect ist noch dabei sich zu initialisieren. Bitte versuchen Sie es nochmal, wenn der Vorgang abgeschlossen ist.";
            // Freeze bei Beenden
            de[KINECT_ERROR_CLOSE_FREEZE_TITLE] = "Fehler beim Beenden der Kinect-Verbindung";
            // The message names Retry and Cancel choices, so the dialog that shows it must offer
            // those two buttons for the text to match.
            de[KINECT_ERROR_CLOSE_FREEZE_MESSAGE] = "Die Verbindung zur Kinect konnte aus unbekannten Gründen nicht geschlossen werden. Wählen sie Wiederholen, um es erneut zu versuchen, oder Abbrechen, um das Spiel einfach zu beenden.";


            // English
            var eng = languagesMap[Language.En];
            // The English table fills the keys separately. Any key set in only one table shows as
            // "[KEY]" after switching to the other language.
            eng[TITLE] = "Kinect-Tetris";
            eng[WAITING_FOR_A_PLAYER] = "Waiting for player";
            eng[GAME_OVER] = "Game Over";
            // Uses the same placeholder as the German text, so one call works in both languages:
            // Get(GAME_OVER_SCORE, 120) gives "Score: 120".
            eng[GAME_OVER_SCORE] = "Score: {0}";
            eng[PAUSED] = "Paused";

            eng[BALANCE_BAR_HEADLINE] = "Keep the Balance!";
            eng[MUNITION_HEADLINE] = "Ammunition";
            eng[ROLE_SWITCH] = "Reel change!";
            eng[ROLE_PUSHES] = "Moves";
            eng[ROLE_ROTATES] = "Rotates";

            // Menu
            eng[BUTTON_START_GAME] = "Start game";
            eng[BUTTON_BACK] = "Back";
            eng[BUTTON_EXIT] = "Quit";
            eng[PLAYER_LEFT] = "Left";
            eng[PLAYER_RIGHT] = "Right";


            eng[INGAME_MENU_CONTINUE] = "Continue";
            eng[INGAME_MENU_RESTART] = "Restart";
            eng[INGAME_MENU_BACK_TO_MENU] = "Exit";

            eng[GAME_MODE_SELECTION] = "Choose the Playing Mode";
            eng[GAME_MODE_POSTURES] = "Poses";
            eng[GAME_MODE_GESTURES] = "Gestures";

            eng[MENU_TITLE_POSTURES] = "Game Mode: Poses";
            eng[MENU_TITLE_GESTURES] = "Game Mode: Gestures";

            eng[MENU_FIELD_SIZE] = "Playing Field:";
            eng[MENU_FIELD_WIDTH] = "Width ({0} - {1})";
            eng[MENU_FIELD_HEIGHT] = "Height ({0} - {1})";

            eng[MENU_DIFFICULTY] = "Difficulty:";
            eng[MENU_DIFFICULTY_EASY] = "Easy";
            eng[MENU_DIFFICULTY_AVERAGE] = "Normal";
            eng[MENU_DIFFICULTY_HARD] = "Hard";

            eng[MENU_ON_OFF] = "On/Off: ";
            eng[MENU_SEED] = "Randomness Code:";
            eng[MENU_LAST_SEED] = "Previous Randomness Code:";

            eng[MENU_SCALE_DEFLECTION] = "Scale Amplitude ({0} - {1}):";
            eng[MENU_MUNITIONS_AMOUNT] = "Ammunition ({0} - {1}):";

            eng[MENU_PAUSE_POSTURE] = "Resting Pose activated";

            eng[MENU_MODE_SINGLEPLAYER] = "Singleplayer";
            eng[MENU_MODE_SPLITROLES] = "Split Roles";
            eng[MENU_MODE_SCALE] = "Balance";
            eng[MENU_MODE_DOUBLESTONES] = "Two Pieces";
            eng[MENU_MODE_COLLISION] = "Pieces Collide in Air";

            eng[MENU_SOUND_CHECKBOX] = "Sound";
            eng[MENU_UPSCALE_CHECKBOX] = "Scale Up to Window Size";

            // Kinect-Fehler
            eng[KINECT_ERROR_NO_KINECT_FOUND_TITLE] = "No Kinect found";
            eng[KINECT_ERROR_NO_KINECT_FOUND] = "No Kinect found. Please check the connection and the installed drivers. It is possible you have to restart the computer before you can use the Kinect for the first time.";
            eng[KINECT_ERROR_STATUS_TITLE] = "Kinect not ready";
            eng[KINECT_ERROR_STATUS_ERROR] = "An unknown error occured while trying to connect to the Kinect. Please check the connection and the installed drivers. It is possible you have to restart the computer before you can use the Kinect for the first time.";
            eng[KINECT_ERROR_STATUS_NOT_POWERED] = "A Kinect was found, but reports that it has no power or is currently in the process of booting up. Please check the power connection and try it again after 10 seconds. It is possible you have to restart the computer before you can use the Kinect for the first time.";
            eng[KINECT_ERROR_STATUS_NOT_READY] = "A Kinect was found, but it reports that it isn't ready yet. Please check the connection and the installed drivers. It is possible you have to restart the computer before you can use the Kinect for the first time.";
            eng[KINECT_ERROR_STATUS_INSUFFICIENT_BANDWIDTH] = "The Kinect cannot initialize because the USB connector does not have the necessary bandwidth required to operate the device.";
            eng[KINECT_ERROR_STATUS_DEVICE_NOT_GENUINE] = "The attached device reports that it is not an authentic Kinect sensor.";
            eng[KINECT_ERROR_STATUS_DEVICE_NOT_SUPPORTED] = "This Kinect is not supported. It is most likely an XBOX kinect that can only be used when the Kinect SDK is installed.";
            eng[KINECT_ERROR_STATUS_INITIALIZING] = "The Kinect is is still booting up. Please try again when this is done!";
            // Freeze bei Beenden
            eng[KINECT_ERROR_CLOSE_FREEZE_TITLE] = "Error while closing the Kinect connection";
            eng[KINECT_ERROR_CLOSE_FREEZE_MESSAGE] = "An unknown error occured while trying to close the connection to the Kinect. Choose Retry to try to close it again, or Cancel to exit the game right away.";
        }

        /// <summary>
        /// Only selects the other table; nothing is rebuilt. Texts fetched earlier stay in their
        /// old language until the caller fetches them again.
        /// </summary>
        public static void SwitchLanguage(Language language)
        {
            currentLanguage = language;
        }

        /// <summary>
        /// Looks up the key in the current language's table. Lookups are case sensitive, so "title"
        /// does not find TITLE. A null key makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static String Get(String str)
        {
            if (languagesMap[currentLanguage].ContainsKey(str))
                return languagesMap[currentLanguage][str];
            // Unknown keys come back bracketed, e.g. Get("FOO") returns "[FOO]", so a missing
            // translation appears on screen instead of failing.
            return "[" + str + "]";
        }
        /// <summary>
        /// Formats the looked-up text with args. A missing key yields "[KEY]", which has no
        /// placeholders, so the args are ignored. A text with more placeholders than args makes
        /// String.Format throw a FormatException.
        /// </summary>
        public static String Get(String str, params Object[] args)
        {
            return String.Format(Get(str), args);
        }
    }
}
