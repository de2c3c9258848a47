/*
 * Lists the game moments, such as hits, scoring, pausing and shooting, that sound playback is
 * keyed on.
 */
namespace KinectArtillery.Main
{
    public enum SoundEvent
    {
        PlayerHit,
        AddScore,
        GameBegins,
        GameOver,
        Pause,
        PauseBecausePlayerIsNotRecognizedAnymore,
        Resume,
        MenuClick,
        Shoot,
        CollectibleSpawn
    }
}
