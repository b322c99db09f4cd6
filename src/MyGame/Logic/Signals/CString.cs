// Imported by DownloadTest, LoadingScene and MachineLit, none of which uses a member of it yet.
namespace MyGame.Logic.Signals.CString
{
}
