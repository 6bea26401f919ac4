/*
 * Tracks which generated scene the player is in, so that the current and previous scene names can
 * be read. The generator reports each placed scene's x range through AddScene, Update drops scenes
 * behind the player and switches the current scene on entering another, and StartLevel clears all
 * of it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelGeneratorStats
{
    private class InfoAboutScene
    {
        public float left;
        public float right;
        public string name;
        public InfoAboutScene( float left, float right, string name )
        {
            this.left = left;
            this.right = right;
            this.name = name;
        }
    }

    public static void StartLevel()
    {
        list.Clear();
        lastScene = null;
        currentScene = null;
    }

    private static List<InfoAboutScene> list = new List<InfoAboutScene>();
    private static InfoAboutScene currentScene = null;
    private static InfoAboutScene lastScene = null;

    /// <summary>
    /// Both names read "Invalid Scene" until the player enters a recorded range after StartLevel.
    /// </summary>
    public static string CurrentSceneName { get { return currentScene != null ? currentScene.name : "Invalid Scene"; } }
    public static string LastSceneName { get { return lastScene != null ? lastScene.name : "Invalid Scene"; } }
	
    public static void AddScene( float left, float right, string name )
    {
        list.Add( new InfoAboutScene( left, right, name ) );
    }


    /// <summary>
    /// Scans from the oldest entry. Entries whose right edge is behind the player are removed, and
    /// the first range containing the player that is not already current becomes current, with the
    /// old one moving to last. Example: with [35, 80] and [80, 130] and the player at 85, the first
    /// is removed and the second becomes current.
    /// </summary>
    public static void Update( float playerX )
    {
        if ( list.Count > 0 )
        {
            for ( int i = 0; i < list.Count; )
            {
                if ( playerX > list[i].right )
                {
                    list.RemoveAt( i );
                    // The index is not advanced, because RemoveAt shifts the next entry into slot
                    // i.
                    continue;
                }
                else if ( currentScene != list[i] && playerX >= list[i].left && playerX <= list[i].right )
                {
                    lastScene = currentScene;
                    currentScene = list[i];
                    break;
                }
                ++i;
            }
        }
    }
}
