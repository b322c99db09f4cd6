// Stand-in for the Facebook SDK (Facebook.Unity): sign-in can't be had here, so nobody is logged in.
namespace Facebook.Unity
{
    public partial class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }
    }
}
