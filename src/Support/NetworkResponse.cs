/*
 * Holds what Network returns for a successful call: the raw body, its JSON object when the body
 * parses as one, the mapped status and the server's message field.
 */
using Newtonsoft.Json.Linq;
using MelvoTix.Xamarin.Base.Enums;

namespace MelvoTix.Xamarin.Base.Support
{
    public class NetworkResponse
    {
        public string Response { get; set; } = null;
        public JObject JsonObjectResponse { get; set; } = null;
        public ResponseStatusEnum Status { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            // Network writes this text to the console after every response.
            return "STATUS: "+Status+ "\nMESSAGE = " + Message + "\nRESPONSE = " + Response;
        }
    }
}
