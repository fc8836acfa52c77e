namespace VelraRia
{
    /// <summary>
    /// Failure of an SDK call; a successful call hands no Error to its handler.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// NONE, None, SUCCESS and NO_ERROR all mean no error.
        /// </summary>
        public enum Code
        {
            NONE = 0,
            None = 0,
            SUCCESS = 0,
            NO_ERROR = 0,
            Module_3DGuestLogin_Login_1_1_1_App_Login_Guest_AuthenticationFailed,
            Auth_InvalidAccount,
            Inapp_NotPurchased,
            Sns_NotLoggedIn,
        }

        public Code code;
        public string message;

        public Error(Code code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public override string ToString()
        {
            return code + " " + message;
        }
    }
}
