/*
 * Holds string constants whose values equal their own identifiers: three for update stages
 * (checking, downloading, unzipping) and the rest for error cases, nine of them carrying a
 * two-digit number in their name.
 */
using UnityEngine;

namespace MyGame
{
	/// <summary>
	/// 常量字符串
	/// </summary>
	public class ConstantString
	{

		public const string UPDATE_CHECKING = "UPDATE_CHECKING";
		public const string UPDATE_DOWNLOADING = "UPDATE_DOWNLOADING";
		public const string UPDATE_UNZIP = "UPDATE_UNZIP";

		/// <summary>
		/// Suffixes 01 to 09 each appear once, in declaration order.
		/// </summary>
		public const string ERROR_SOCKET = "ERROR_SOCKET";
		public const string ERROR_LOGIN_01 = "ERROR_LOGIN_01";
		public const string ERROR_LOGIN_SOCKET_02 = "ERROR_LOGIN_SOCKET_02";
		public const string ERROR_FORMAT_03 = "ERROR_FORMAT_03";
		public const string ERROR_SERVER_04 = "ERROR_SERVER_04";
		public const string ERROR_INVALID_OP_05 = "ERROR_INVALID_OP_05";
		public const string ERROR_MSG_AFTER_GAME_OVER_06 = "ERROR_MSG_AFTER_GAME_OVER_06";
		public const string ERROR_MSG_ID_07 = "ERROR_MSG_ID_07";
		public const string ERROR_UNKNOW_08 = "ERROR_UNKNOW_08";
		public const string ERROR_SOCKET_TIMEOUT_09 = "ERROR_SOCKET_TIMEOUT_09";
		public const string ERROR_NETWORK = "ERROR_NETWORK";
		public const string ERROR_UNZIP = "ERROR_UNZIP";
		public const string ERROR_FATAL = "ERROR_FATAL";

		public ConstantString()
		{

		}

	}
}
