/*
 * Holds shared constants: version and app id, a platform name, tag strings, numeric gameplay
 * values and sound clip names.
 */
using UnityEngine;

public static class Define
{
    public const string VERSION = "0.2.0";
    public const string APPID = "YOUR_APP_ID";

    public const string ANDRIOD = "android";

    public const string TAG_SAFE = "safe";
    public const string TAG_DANGER = "danger";
    public const string TAG_BOTTOM = "bottom";
    public const string TAG_ACCELERATE = "accelerate";

    public const int ACCELERATE_FLOOR = 8;

    /// <summary>
    /// Kept as three separate floats because a C# const cannot be a struct such as Vector3.
    /// </summary>
    public const float BALL_BORN_X = 6.42f;
    public const float BALL_BORN_Y = 8.3f;
    public const float BALL_BORN_Z = -27.85f;

    public const int BREAK_COUNT = 3;

    public const string RADISH = "luobo";

    //Sounds
    public const string BACK_SOUND = "back";
    /// <summary>
    /// Each sound constant is a clip name, and several share the same value, so two names can play
    /// the same clip.
    /// </summary>
    public const string NORMAL_COLLIDER_SOUND = "normalcollider";
    public const string DANGER_COLLIDER_SOUND = "normalcollider";
    public const string ACCELERATE_SOUND = "accelerate";
    public const string ACCELERATE_BREAK_SOUND = "break";
    public const string EAT_RADISH_SOUND = "radish";
    public const string GAMESTART_SOUND = "victory";
    public const string GAMEOVER_SOUND = "gameover";
    public const string VICTORY_SOUND = "victory";
}
