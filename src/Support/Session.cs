/*
 * Data holder for a user's id and token, with two flags that both start as false.
 */
namespace MelvoTix.Xamarin.Base.Support
{
    public class Session
    {

        public int UserId { get; set; }
        public string Token { get; set; }
        public bool IsNewSession { get; set; } = false;
        public bool IsFirstTime { get; set; } = false;
    }
}
