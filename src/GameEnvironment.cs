/*
 * Declares shared enums for day or night, game flow and weapon skills, plus an item-selection
 * callback.
 */
using UnityEngine;

public enum GameEnvironment {
	Day,
	Night
}

public enum GameState {
    Ready,
    Play,
    BeforeEnd,
    End,
    Pause,
    Block
}

public interface OnItemSelected
{
    void OnCurrentItemSelected(int index);
}

public enum Skill
{
    None, Healing, Wind_Slash, Hell_Fire, Fire_Explosion, Gods_Blade, Energy_Ball, Baseball,Fried_Egg
}
