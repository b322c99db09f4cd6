/*
 * Plain data holder for a version number and its datetime text.
 */
using LuaFramework;

using UnityEngine;

namespace MyGame
{
    public class VersionInfo
    {
		public int version;
	    public string datetime;
    }
}
