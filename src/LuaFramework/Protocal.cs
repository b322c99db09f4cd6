/*
 * Integer codes for four socket events: connecting, an abnormal drop, a normal disconnect and an
 * incoming message.
 */
using UnityEngine;
using System;

namespace LuaFramework {
    public class Protocal {
        public const int Connect = 101;     //连接服务器
        public const int Exception = 102;  //异常掉线
        public const int Disconnect = 103;     //正常DICSCONNECT
        public const int Message = 104;    //Socket消息
    }
}
