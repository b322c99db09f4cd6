using BestHTTP;

namespace MyGame.NetWork
{
	/// <summary>
	/// Http请求完成回调
	/// </summary>
	public delegate void HttpRequestFinished(HTTPRequest request, HTTPResponse response);
}
