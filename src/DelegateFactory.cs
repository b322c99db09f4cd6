public partial class DelegateFactory
{
    /// <summary>
    /// Each field below is private and static, so one slot of each delegate type is shared by the
    /// whole class and stays null until it is assigned. A field's name follows its delegate type
    /// and type arguments, and every field here has a different delegate type.
    /// </summary>
    private static DG.Tweening.TweenCallback tweenCallback;
    private static System.Action action;
    private static UnityEngine.Events.UnityAction unityAction;
    private static System.Predicate<int> intPredicate;
    private static System.Action<int> intAction;
    private static System.Comparison<int> intComparison;
    private static System.Func<int, int> intFunc;
    private static UnityEngine.Events.UnityAction<float> floatUnityAction;
    private static UnityEngine.Events.UnityAction<UnityEngine.Vector2> vector2UnityAction;
    /// <summary>
    /// These three Action slots take the progress, success and failure argument types of a
    /// download. The three argument classes are declared separately, so one handler cannot fill
    /// more than one slot without wrapping.
    /// </summary>
    private static System.Action<DownloadProgressChangedEventArg> downloadProgressChangedAction;
    private static System.Action<DownloadSuccessedEventArg> downloadSuccessedAction;
    private static System.Action<DownloadFailedEventArg> downloadFailedAction;
    /// <summary>
    /// From here to the RectOffset pair, fields come in getter and setter pairs, one pair per value
    /// type. DOTween reads a starting value through a DOGetter and writes each tweened value back
    /// through the matching DOSetter, so both halves of a pair share one value type.
    /// </summary>
    private static DG.Tweening.Core.DOGetter<float> floatGetter;
    private static DG.Tweening.Core.DOSetter<float> floatSetter;
    private static DG.Tweening.Core.DOGetter<double> doubleGetter;
    private static DG.Tweening.Core.DOSetter<double> doubleSetter;
    private static DG.Tweening.Core.DOGetter<int> intGetter;
    private static DG.Tweening.Core.DOSetter<int> intSetter;
    private static DG.Tweening.Core.DOGetter<uint> uintGetter;
    private static DG.Tweening.Core.DOSetter<uint> uintSetter;
    private static DG.Tweening.Core.DOGetter<long> longGetter;
    private static DG.Tweening.Core.DOSetter<long> longSetter;
    private static DG.Tweening.Core.DOGetter<ulong> ulongGetter;
    private static DG.Tweening.Core.DOSetter<ulong> ulongSetter;
    private static DG.Tweening.Core.DOGetter<string> stringGetter;
    private static DG.Tweening.Core.DOSetter<string> stringSetter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Vector2> vector2Getter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Vector2> vector2Setter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Vector3> vector3Getter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Vector3> vector3Setter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Vector4> vector4Getter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Vector4> vector4Setter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> quaternionGetter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> quaternionSetter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Color> colorGetter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Color> colorSetter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.Rect> rectGetter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.Rect> rectSetter;
    private static DG.Tweening.Core.DOGetter<UnityEngine.RectOffset> rectOffsetGetter;
    private static DG.Tweening.Core.DOSetter<UnityEngine.RectOffset> rectOffsetSetter;
    /// <summary>
    /// This is the generic TweenCallback form, which takes an int argument. The parameterless
    /// TweenCallback is the separate field at the top.
    /// </summary>
    private static DG.Tweening.TweenCallback<int> intTweenCallback;
    /// <summary>
    /// Unity's own callback types are kept in these fields. CameraCallback receives a Camera.
    /// OnValidateInput receives the current text, the insert index and the added character, and it
    /// returns the character to keep.
    /// </summary>
    private static UnityEngine.Camera.CameraCallback cameraCallback;
    private static UnityEngine.UI.InputField.OnValidateInput onValidateInput;
    private static UnityEngine.Canvas.WillRenderCanvases willRenderCanvases;
    /// <summary>
    /// These three UnityAction shapes match the scene manager's loaded, unloaded and
    /// active-scene-changed events. The loaded event passes a LoadSceneMode with its scene, and the
    /// changed event passes two scenes.
    /// </summary>
    private static UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> sceneLoadedAction;
    private static UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene> sceneUnloadedAction;
    private static UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.Scene> activeSceneChangedAction;
    private static System.Action<string> stringAction;
    private static System.Action<float> floatAction;
    private static System.Action<float, bool> floatBoolAction;
    private static System.Action<bool, string> boolStringAction;
    private static UnityEngine.Application.LowMemoryCallback lowMemoryCallback;
    private static UnityEngine.Application.AdvertisingIdentifierCallback advertisingIdentifierCallback;
    private static UnityEngine.Application.LogCallback logCallback;
    /// <summary>
    /// PCMReaderCallback fills a float array with streamed sample data. PCMSetPositionCallback is
    /// given the new read position when playback seeks.
    /// </summary>
    private static UnityEngine.AudioClip.PCMReaderCallback pcmReaderCallback;
    private static UnityEngine.AudioClip.PCMSetPositionCallback pcmSetPositionCallback;
    private static System.Action<UnityEngine.AsyncOperation> asyncOperationAction;
    private static UnityEngine.RectTransform.ReapplyDrivenProperties reapplyDrivenProperties;
    private static System.Action<NotiData> notiDataAction;
    private static System.Action<UnityEngine.Object[]> objectArrayAction;
    private static UnityEngine.U2D.SpriteAtlasManager.RequestAtlasCallback requestAtlasCallback;
    private static System.Action<UnityEngine.U2D.SpriteAtlas> spriteAtlasAction;
    /// <summary>
    /// These four slots hold Spine runtime delegates for the bone-update, renderer, mesh-generator
    /// and instruction hooks.
    /// </summary>
    private static Spine.Unity.UpdateBonesDelegate updateBonesDelegate;
    private static Spine.Unity.SkeletonRenderer.SkeletonRendererDelegate skeletonRendererDelegate;
    private static Spine.Unity.MeshGeneratorDelegate meshGeneratorDelegate;
    private static Spine.Unity.SkeletonRenderer.InstructionDelegate instructionDelegate;
    /// <summary>
    /// These float forms pair with the int Predicate and Comparison fields near the top. A
    /// Comparison returns a negative value, zero or a positive value to order two items.
    /// </summary>
    private static System.Predicate<float> floatPredicate;
    private static System.Comparison<float> floatComparison;

    /// <summary>
    /// This is the public entry point, and it forwards straight to Register. Nothing guards against
    /// a repeat call, so each call to Init runs Register again.
    /// </summary>
    public static void Init()
    {
        Register();
    }
}
