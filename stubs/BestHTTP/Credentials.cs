// Stand-in for the BestHTTP plug-in: user and password sent as basic authentication.
namespace BestHTTP.Authentication
{
	public class Credentials
	{
		public string UserName;
		public string Password;

		public Credentials(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}
	}
}
