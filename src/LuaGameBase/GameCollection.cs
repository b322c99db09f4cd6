/*
 * Static helpers that return a GameObject array of a given length with all entries null, the UTF-8
 * bytes of a JSON string, and a new header dictionary holding only a JSON content type.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace LuaGameBase
{
    public class GameCollection
    {

        public static GameObject[] GetGOArray(int num)
        {
            return new GameObject[num];
        }

        public static byte[] JsonToBytes(string json)
        {
            return Encoding.UTF8.GetBytes(json);
        }

        public static Dictionary<string, string> GetJsonHeader()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            return headers;
        }
    }
}
