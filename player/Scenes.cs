// The scenes and prefabs of the game, laid out as the editor's scene files would.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
    }
}
