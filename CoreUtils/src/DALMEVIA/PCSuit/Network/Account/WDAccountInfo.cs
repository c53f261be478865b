/*
 * Plain data holder for an account reply: error code, message, auth string and a nested member
 * record.
 */
namespace DALMEVIA.PCSuit.Network.Account
{
    class WdAccountInfo
    {
        public class Member
        {
            public string uid;
            public string username;
            public string email;
            public string avatar;
            public string activesina;
        }

        /// <summary>
        /// Starts at -1, so an instance that was never filled in still reads as an error.
        /// </summary>
        public int error = -1;
        public string msg;
        public Member member;
        public string auth;
    }
}
