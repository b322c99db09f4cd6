/*
 * Abstract base for HTTP requests: subclasses supply the URL and request logic, and only they may
 * set finishedHandler.
 */
namespace MyGame.NetWork
{
	/// <summary>
	/// Http请求基类
	/// </summary>
	public abstract class MyHttpRequest
	{
		public HttpRequestFinished finishedHandler { get; protected set; }

		protected MyHttpRequest()
		{
		}

		public abstract string Url();

		public abstract void doRequest();
	}
}
