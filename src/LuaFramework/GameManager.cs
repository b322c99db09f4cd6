using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuaFramework
{
    /// <summary>
    /// Starts the game: the SDKs, the download, unzip and asset singletons, then the startup
    /// workflow, which it ticks every frame until the resources hand off to Lua.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Logged when the resources are ready and the game goes on in Lua.
        /// </summary>
        public const string HandOffLog = "资源初始化完成";

        private GameStartupWorkflow workflow;

        /// <summary>
        /// True when the game was started in the loading scene; otherwise the workflow skips its
        /// unpack, version check and download.
        /// </summary>
        public bool StartFromLoadingScene { get; private set; }

        void Awake()
        {
            StartFromLoadingScene = SceneManager.GetActiveScene().name == "SceneLoading";
            gameObject.AddComponent<AssetsManager>();
            gameObject.AddComponent<DownloadManager>();
            gameObject.AddComponent<UnzipManager>();
            gameObject.AddComponent<AppPauseManager>();
            FirebaseHelper.FirebaseInitAsync();
            AppFlyerHelper.Init();
            MyMopub.Init();
        }

        void Start()
        {
            workflow = new GameStartupWorkflow(this);
            workflow.AddTask(new SdkInit(workflow, "SdkInit", 5));
            workflow.AddTask(new ExtractResource(workflow, "ExtractResource", 20));
            workflow.AddTask(new CheckResVersion(workflow, "CheckResVersion", 5));
            workflow.AddTask(new DownloadRes(workflow, "DownloadRes", 60));
            workflow.AddTask(new Preload(workflow, "Preload", 5));
            workflow.AddTask(new StartLuaLogic(workflow, "StartLuaLogic", 5));
            workflow.StartFlow();
        }

        void Update()
        {
            workflow.Tick();
        }

        public void StartWithCoroutine(IEnumerator enumerator)
        {
            StartCoroutine(enumerator);
        }

        public void InitResManager()
        {
            var resManager = gameObject.AddComponent<ResourceManager>();
            resManager.Initialize(AppConst.AssetDir, null);
        }

        /// <summary>
        /// The resources are ready: the game goes on in Lua.
        /// </summary>
        public void OnResInitFinish()
        {
            Debug.Log(HandOffLog);
            gameObject.AddComponent<LuaManager>().InitStart();
        }
    }
}
