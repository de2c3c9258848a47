/*
 * Plays sound effects and looping background music through SFML, as one shared instance created by
 * Initialize. The constructor maps each SoundEvent to a .wav file name and loads the music buffer
 * at once. PreloadSounds then builds a Sound per mapped event, and PlaySound reads those, loading
 * missing entries on demand. Effects are skipped whenever the game's options turn sound off.
 */
using SFML.Audio;
using System;
using System.Collections.Generic;
using System.IO;

namespace KinectArtillery.Main
{
    public class SoundManager
    {
        private readonly Game game;
        /// <summary>
        /// Null until Initialize runs, so Instance returns null before that.
        /// </summary>
        private static SoundManager _instance;
        public static SoundManager Instance { get { return _instance; } }

        private Dictionary<SoundEvent, string> soundFiles;
        private Dictionary<SoundEvent, Sound> sounds;

        private Sound music;

        public static void Initialize(Game game)
        {
            // A second call throws rather than replacing an instance other code may already hold.
            if (_instance != null)
            {
                throw new Exception("You can only initialize the SoundManager once.");
            }

            _instance = new SoundManager(game);
        }

        private SoundManager(Game game)
        {
            this.game = game;

            soundFiles = new Dictionary<SoundEvent, string>();

            var ext = ".wav";
            soundFiles[SoundEvent.GameOver] = "gameover" + ext;
            soundFiles[SoundEvent.PauseBecausePlayerIsNotRecognizedAnymore] = "pause" + ext;
            // Both pause events share one file, so they sound the same.
            soundFiles[SoundEvent.Pause] = "pause" + ext;
            soundFiles[SoundEvent.Resume] = "resume" + ext;
            soundFiles[SoundEvent.PlayerHit] = "player_hit" + ext;
            soundFiles[SoundEvent.AddScore] = "add_score" + ext;
            soundFiles[SoundEvent.MenuClick] = "menu_click" + ext;
            soundFiles[SoundEvent.Shoot] = "shoot" + ext;
            soundFiles[SoundEvent.CollectibleSpawn] = "collectible_spawn" + ext;

            // Music
            var buffer = new SoundBuffer(Path.Combine(Constants.FOLDER_MUSIC, Constants.ASSET_MUSIC));
            music = new Sound(buffer);
        }

        public void PreloadSounds()
        {
            // sounds exists only after this runs, so PreloadSounds must come before PlaySound or
            // LoadSound, which both index it; calling it again reloads every file.
            sounds = new Dictionary<SoundEvent, Sound>();

            foreach (SoundEvent soundEvent in soundFiles.Keys)
            {
                LoadSound(soundEvent);
            }
        }

        private bool LoadSound(SoundEvent soundEvent)
        {
            // An event with no file name gets no Sound, and callers treat false as nothing to
            // play.
            if (!soundFiles.ContainsKey(soundEvent))
            {
                return false;
            }

            SoundBuffer buffer;
            if (Constants.DEBUG_SOUND_DROPBOX)
            {
                buffer = new SoundBuffer(@"D:\Dropbox\Dropbox\Shared\Gamedev\KinectTetris\sounds\" + soundFiles[soundEvent]);
            }
            else
            {
                buffer = new SoundBuffer(Path.Combine(Constants.FOLDER_SOUNDS, soundFiles[soundEvent]));
            }
            var sound = new Sound(buffer);
            sounds[soundEvent] = sound;
            return true;
        }

        public void PlaySound(SoundEvent soundEvent)
        {
            if (!game.Options.SoundActive)
            {
                return;
            }
            // With this debug flag set, the file is read again on every play and replaces the
            // stored Sound.
            if (Constants.DEBUG_RELOAD_SOUND_EVERY_TIME && !LoadSound(soundEvent))
            {
                return;
            }
            // Loads events not yet in the dictionary; an unmapped event returns here silently.
            if (!sounds.ContainsKey(soundEvent) && !LoadSound(soundEvent))
            {
                return;
            }

            sounds[soundEvent].Play();
        }

        public void MusicStart()
        {
            // Keeps a playing track from restarting; a paused track resumes where it stopped.
            if (music.Status == SoundStatus.Playing)
            {
                return;
            }
            music.Loop = true;
            music.Play();
        }

        public void MusicPause()
        {
            music.Pause();
        }

        public void MusicStop()
        {
            music.Stop();
        }

        public void SettingsUpdated()
        {
            // Turning music off only mutes it, so the track keeps running and continues mid-track
            // when re-enabled; until this runs, volume ignores MusicActive.
            music.Volume = game.Options.MusicActive ? Constants.MUSIC_VOLUME : 0;
        }
    }
}
