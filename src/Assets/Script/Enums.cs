/// <summary>
/// Declares a four-value direction enum and a four-value game-state enum.
/// </summary>
public enum Dir
{
  Left,
  Right,
  Up,
  Down,
}
public enum GameStat { Menu, Anim,Draw,StartAnim}
