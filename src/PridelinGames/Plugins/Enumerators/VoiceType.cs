/*
 * Voice types, whose integer value indexes AudioEqualizer's pitch table.
 */
namespace PridelinGames.Plugins.Enumerators
{
    public enum VoiceType
    {
        DEFAULT
    }
}
