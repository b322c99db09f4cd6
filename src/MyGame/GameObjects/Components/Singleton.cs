/*
 * The first component of type T to wake registers itself as the static Instance and keeps its
 * GameObject alive across scene loads; any later copy destroys its own GameObject. The registered
 * instance runs GameSetup in Awake and AfterGameSetup in Start. SaveState runs on quit, on pause
 * and when the instance is destroyed, and GameDestroy then clears Instance.
 */
using UnityEngine;

namespace MyGame.GameObjects.Components
{
    public class Singleton<T> : MonoBehaviour
    where T : Component
    {
        public static T Instance { get; private set; }

        public string TypeName { get; private set; }

        public static bool IsActive
        {
            get { return Instance != null; }
        }

        private void Awake()
        {
            TypeName = typeof(T).FullName;
            if (Instance != null)
            {
                if (Instance != this)
                {
                    // A duplicate removes its whole GameObject, not just this component.
                    Destroy(this.gameObject);
                }
                return;
            }

            // Instance is set only when this component is itself a T, so subclasses pass their own
            // type as T.
            Instance = this as T;
            GameSetup();
        }

        public void Start()
        {
            AfterGameSetup();
        }

        protected virtual void AfterGameSetup()
        { }

        private void OnDestroy()
        {
            // Only the registered instance saves and clears Instance, so destroying a duplicate
            // leaves the live singleton in place.
            if (Instance == this)
            {
                SaveState();
                GameDestroy();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            SaveState();
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            SaveState();
        }

        protected virtual void GameSetup()
        {
            DontDestroyOnLoad(this.gameObject);
        }

        /// <summary>
        /// 応用充退出等需游戏应用暂停等时刻保存数据到本地文件 .
        /// </summary>
        public virtual void SaveState()
        {}

        protected virtual void GameDestroy()
        {
            Instance = null;
        }
    }
}
