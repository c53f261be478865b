/*
 * Plain data holders for a microblog service: a user record, a status post that embeds its author
 * as a user record, and the username, password and remember flag entered at login.
 */
namespace DALMEVIA.PCSuit.Adapter.WeiBo
{
    class LoginMessage
    {
        public long id;
        public string screen_name;
        public string name;
        public string domain;
        public string location;
    }

    class StatusMessage
    {
        public long id;
        public string created_at;
        public string text;
        public LoginMessage user;
    }

    class WeiBoLoginParameter
    {
        public string username; //user name
        public string password; //password
        public bool remember; //save password
    }
}
