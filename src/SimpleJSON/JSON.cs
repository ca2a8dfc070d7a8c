/*
 * Gives a static JSON.Parse that passes the string to JSONNode.Parse and returns its result.
 */
using UnityEngine;

using SimpleJSON;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
