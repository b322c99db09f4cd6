// The namespace that MachineLit, LoadingScene and DownloadTest import; MachineLit calls nothing from it.
namespace MyGame.Logic.Signals.CString
{
}
