/*
 * Shapes the server replies for sign-up, sign-in, phone verification and password reset. Each data
 * class adds a typed payload to ModelBase's error, message and ntk. Phone verification and
 * forgot-password nest one level deeper, under data.result, each with a code and a description.
 */
namespace Quadator
{
    public class Signin
    {
        public int userId { get; set; }
        public string message { get; set; }
        public string profileStatus { get; set; }

    }
    public class Signupdata : ModelBase
    {

        public Signin data { get; set; }
    }

    public class Verificationphone
    {
        public VerificationphoneResult result { get; set; }
    }
    public class Verificationphonedata : ModelBase
    {
        public Verificationphone data { get; set; }
    }

    public class VerificationphoneResult
    {
        public string code { get; set; }
        public string description { get; set; }
    }

    public class Verificationcode
    {
        public string verification { get; set; }
    }

    public class Verificationcodedata : ModelBase
    {
        public Verificationcode data { get; set; }
    }

    public class Signupdetaildata: ModelBase
    {
        public User data { get; set; }
    }
    public class Forgotpassworddata : ModelBase
    {
        public Forgotpasswordre data { get; set; }
    }
    public class Forgotpasswordre
    {
        public ForgotpasswordResult result { get; set; }
    }

    public class ForgotpasswordResult
    {
        public string code { get; set; }
        /// <summary>
        /// Unlike the phone verification result, the forgot-password result also carries an int
        /// userId.
        /// </summary>
        public int userId { get; set; }
        public string description { get; set; }
    }
    public class Passwordrestdata : ModelBase
    {
        public PasswordrestResult data { get; set; }
    }
    public class PasswordrestResult
    {
        public string result { get; set; }
    }


}
