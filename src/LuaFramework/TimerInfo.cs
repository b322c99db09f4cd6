/*
 * Holds one timer's state: a tick count, stop and delete flags, a target object and a class name;
 * construction clears delete.
 */
using System;
using UnityEngine;

namespace LuaFramework {
    public class TimerInfo {
        public long tick;
        public bool stop;
        public UnityEngine.Object target;
        public string className;
        public bool delete;

        public TimerInfo(string className, UnityEngine.Object target) {
            this.className = className;
            this.target = target;
            this.delete = false;
        }
    }
}
