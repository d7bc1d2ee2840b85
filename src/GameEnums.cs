/// <summary>
/// The game's enums. UserProfile saves LevelType, GameType and SpriteStyle by member name, so the
/// names must stay as they are.
/// </summary>
public enum GameType { NormalLevel, DailyTask }

public enum LevelType { Easy, Normal, Hard, Challenge }

public enum SpriteStyle { Classic, Gemstone, Candy, Spar, Emotion1, Emotion2 }

/// <summary>Where a map cell sits in its row.</summary>
public enum PosType { Left, Middle, Right }

public enum DragState { Original, DragInMap, DragOutMap, Drop }

public enum GameState { None, Playing, Over }

/// <summary>The look of a tier button.</summary>
public enum ThreeSelectType { Locked, Unlocked, Selected }

public enum MyLanaguage { English }
