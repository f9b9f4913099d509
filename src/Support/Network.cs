/*
 * A singleton that sends HTTP requests with retries, a bearer token and a timeout, and can cache
 * successful responses. CallApi (async) and CallApiNoAsync (blocking) build a new HttpClient on
 * each attempt and map the HTTP status through GetStatus. Each parses the body as JSON to pick out
 * a "message" field and returns on Ok. On failure they keep the last error and throw it after the
 * final attempt. CheckInternetConnection reduces a GET to CheckInternetUrl to true or false.
 * Token, MaxConnectionAttemps and ConnectionTimeout are shared by every call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Enums;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace MelvoTix.Xamarin.Base.Support
{
    public class Network:BaseSingleton<Network>
    {
        /// <summary>
        /// When set, it is sent as a Bearer Authorization header on every request from both
        /// methods.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Tries per call for both request methods; CallApi with noRetry makes a single try.
        /// </summary>
        public int MaxConnectionAttemps { get; set; } = 3;
        /// <summary>
        /// In seconds, and used as each attempt's HttpClient timeout, so 15 abandons a stalled
        /// attempt after 15 seconds.
        /// </summary>
        public int ConnectionTimeout { get; set; } = 15;
        /// <summary>
        /// The address that CheckInternetConnection calls.
        /// </summary>
        public string CheckInternetUrl { get; set; } = "https://www.google.com/";
        private Network() { }


        
        /// <summary>
        /// Esta metodo verifica si la aplicacion tiene conexion a internet
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CheckInternetConnection()
        {
            // With the defaults of 3 attempts of up to 15 seconds each, an unreachable network can
            // keep this waiting about 45 seconds before it returns false.
            try
            {
                // Only a success reply counts as connected. When every try fails or ends in an
                // error status, CallApi throws and this returns false.
                await CallApi(CheckInternetUrl, null, HttpMethodsEnum.GET, false, 1440);
                
                

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first response whose status maps to Ok, making at most MaxConnectionAttemps
        /// tries, or one with noRetry. Transport errors and non-Ok statuses are both retried. After
        /// the last try, that try's error is thrown: UnauthorizedException for 401,
        /// ConflictException for 409, otherwise ServerException. cacheMaxElapsedMinutes defaults to
        /// 1440, one day, and is only stored with the cached entry.
        /// </summary>
        public async Task<NetworkResponse> CallApi(
            string url, 
            string jsonRequest, 
            HttpMethodsEnum httpMethod, 
            bool isCacheable = false, 
            double cacheMaxElapsedMinutes = (24*60),
            bool noRetry = false,
            string mediaType = "application/json")
        {


            // Holds the error of the latest attempt; that error is the one thrown when every try
            // fails.
            Exception ex = null;

            var attempt = 0;


            // For example, with MaxConnectionAttemps 3 and a 500 reply every time, three requests
            // go out and then a ServerException with the server's message is thrown.
            while (attempt < (noRetry ? 1 : MaxConnectionAttemps))
            {
                ex = null;

                HttpResponseMessage response;
                NetworkResponse result;

                try
                {
                    //Los que ocupamos https para las nuevas APIs..
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // A new client and handler are made for every attempt; redirects are followed
                    // automatically.
                    var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true })//Autoredirect fix=> https://docs.microsoft.com/en-us/dotnet/api/system.net.http.httpclienthandler.allowautoredirect
                    {
                        // TimeSpan(0, 0, ConnectionTimeout) is ConnectionTimeout seconds.
                        Timeout = new TimeSpan(0, 0, ConnectionTimeout)
                    };
                    if (Token != null)
                        http.DefaultRequestHeaders.Authorization =new AuthenticationHeaderValue("Bearer",Token);


                    var webRequest = new HttpRequestMessage();
                    webRequest.RequestUri = new Uri(url);


                    // An unlisted value leaves the HttpRequestMessage default method, which is
                    // GET.
                    switch (httpMethod)
                    {
                        case HttpMethodsEnum.PUT:
                            webRequest.Method = HttpMethod.Put;
                            break;
                        case HttpMethodsEnum.GET:
                            webRequest.Method = HttpMethod.Get;
                            break;
                        case HttpMethodsEnum.DELETE:
                            webRequest.Method = HttpMethod.Delete;
                            break;
                        case HttpMethodsEnum.POST:
                            webRequest.Method = HttpMethod.Post;
                            break;
                        case HttpMethodsEnum.PATCH:
                            webRequest.Method = new HttpMethod("PATCH");
                            break;
                        default:
                            break;
                    }

                    // GET and DELETE go without a body. PUT, POST and PATCH send jsonRequest as
                    // UTF-8 with the given media type; a null jsonRequest makes StringContent
                    // throw, which is caught below as a failed attempt.
                    if (webRequest.Method != HttpMethod.Get && webRequest.Method != HttpMethod.Delete)
                    {
                        webRequest.Content = new StringContent(jsonRequest, Encoding.UTF8,mediaType);
                    }

                    // SendAsync does not throw on error status codes, which are handled after the
                    // body is read. A timeout surfaces as an exception and lands in the general
                    // catch.
                    response = await http.SendAsync(webRequest);
                }
                catch (WebException e)
                {
                    // Both catch blocks do the same thing: they log, wrap the message in a
                    // ServerException and move straight to the next attempt with no delay.
                    Console.WriteLine("Network => ERROR: " + e.Message);

                    ex = new ServerException(e.Message);
                    attempt++;
                    continue;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Network => ERROR: " + e.Message);
                    ex = new ServerException(e.Message);
                    attempt++;
                    continue;
                }

                // The body is read for every status, error or success.
                var responseString = await response.Content.ReadAsStringAsync();
                string serverMessage = null;
                JObject jsonResponse =null;

                try
                {
                    // A body that is not a JSON object leaves jsonResponse null. A "message"
                    // property is kept for any status, so {"message":"Sold out"} with a 409 ends
                    // as ConflictException("Sold out").
                    jsonResponse = JObject.Parse(responseString);
                    if (jsonResponse.ContainsKey("message"))
                        serverMessage = jsonResponse["message"].ToString();
                }
                catch (Exception) { }


                result = new NetworkResponse
                {
                    Response = responseString,
                    JsonObjectResponse = jsonResponse,
                    Status = Network.GetStatus((int)response.StatusCode),
                    Message = serverMessage
                };

                Console.WriteLine("Network => RESULT: " + result);

                // GetStatus treats every code from 200 to 399 as Ok.
                if (result.Status == ResponseStatusEnum.Ok)
                {

                    // Only a non-empty body is cached, keyed by the url.
                    if (isCacheable&&!string.IsNullOrEmpty(responseString))
                        Cache.Instance.UpdateCache(new CacheObject { Id = url, Content = responseString ,CacheMaxElapsedMinutes = cacheMaxElapsedMinutes});
                    return result;
                }

                // For statuses other than 401 and 409, such as 404 or 500, the exception carries
                // the server's message, which is null when the body had none.
                if (result.Status == ResponseStatusEnum.Unauthorized)
                    ex = new UnauthorizedException("No esta autorizado");
                else if (result.Status == ResponseStatusEnum.Conflict)
                    ex = new ConflictException(serverMessage);
                else
                    ex = new ServerException(serverMessage);

                // Non-Ok statuses, including 401, use up an attempt and are retried like transport
                // errors.
                attempt++;
            }

            throw ex;
        }

        /// <summary>
        /// Blocking counterpart of CallApi that waits on each task with .Result, so the calling
        /// thread is held for every attempt. It differs from CallApi in these ways: it has no
        /// noRetry; it uses a default handler; DELETE also sends a body; an empty body is still
        /// cached; and a 404 becomes a NotFoundException.
        /// </summary>
        public NetworkResponse CallApiNoAsync(
           string url,
           string jsonRequest,
           HttpMethodsEnum httpMethod,
           bool isCacheable = false,
           double cacheMaxElapsedMinutes = (24 * 60),
           string mediaType = "application/json")
        {
            HttpResponseMessage response = null;

            Exception ex = null;


            // The attempt counter advances in the for header, so each continue below still uses up
            // an attempt.
            for(int attempt = 0; attempt < MaxConnectionAttemps; attempt++)
            {
                ex = null;

                NetworkResponse result;

                try
                {
                    //Los que ocupamos https para las nuevas APIs..
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    var http = new HttpClient
                    {
                        Timeout = new TimeSpan(0, 0, ConnectionTimeout)
                    };

                    if (Token != null)
                        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token);


                    var webRequest = new HttpRequestMessage();
                    webRequest.RequestUri = new Uri(url);

                    switch (httpMethod)
                    {
                        case HttpMethodsEnum.PUT:
                            webRequest.Method = HttpMethod.Put;
                            break;
                        case HttpMethodsEnum.GET:
                            webRequest.Method = HttpMethod.Get;
                            break;
                        case HttpMethodsEnum.DELETE:
                            webRequest.Method = HttpMethod.Delete;
                            break;
                        case HttpMethodsEnum.POST:
                            webRequest.Method = HttpMethod.Post;
                            break;
                        case HttpMethodsEnum.PATCH:
                            webRequest.Method = new HttpMethod("PATCH");
                            break;
                        default:
                            break;
                    }

                    // Only GET goes without a body here, so a DELETE with a null jsonRequest makes
                    // StringContent throw and the attempt fail.
                    if (webRequest.Method != HttpMethod.Get)
                    {
                        webRequest.Content = new StringContent(jsonRequest, Encoding.UTF8,mediaType);
                    }

                    // Through .Result, failures arrive wrapped in an AggregateException, which the
                    // general catch below takes.
                    response = http.SendAsync(webRequest).Result;
                }
                catch (WebException e)
                {
                    Console.WriteLine("Network => ERROR: " + e.Message);

                    ex = new ServerException(e.Message);
                    continue;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Network => ERROR: " + e.Message);
                    ex = new ServerException(e.Message);
                    continue;
                }

                var responseString = response.Content.ReadAsStringAsync().Result;
                string serverMessage = null;
                JObject jsonResponse = null;

                try
                {
                    jsonResponse = JObject.Parse(responseString);
                    if (jsonResponse.ContainsKey("message"))
                        serverMessage = jsonResponse["message"].ToString();
                }
                catch (Exception) { }


                result = new NetworkResponse
                {
                    Response = responseString,
                    JsonObjectResponse = jsonResponse,
                    Status = Network.GetStatus((int)response.StatusCode),
                    Message = serverMessage
                };

                Console.WriteLine("Network => RESULT: " + result);



                if (result.Status == ResponseStatusEnum.Ok)
                {
                    // Unlike CallApi, this caches even an empty body.
                    if (isCacheable)
                        Cache.Instance.UpdateCache(new CacheObject { Id = url, Content = responseString, CacheMaxElapsedMinutes = cacheMaxElapsedMinutes });
                    return result;
                }

                if (result.Status == ResponseStatusEnum.Unauthorized)
                    ex = new UnauthorizedException("No esta autorizado");
                else if (result.Status == ResponseStatusEnum.Conflict)
                    ex = new ConflictException(serverMessage);
                else if(result.Status == ResponseStatusEnum.NotFound)
                    ex = new NotFoundException(serverMessage);
                else ex = new ServerException(serverMessage);
            }

            throw ex;
        }

        /// <summary>
        /// Maps an HTTP status code to a ResponseStatusEnum. Any code from 200 to 399 is Ok, so
        /// redirects count as success. 408 maps to NoInternet, 404 to NotFound, 401 to
        /// Unauthorized, 403 to Forbidden, 500 to ServerError and 409 to Conflict. Anything else,
        /// such as 502 or 429, falls through to Other.
        /// </summary>
        public static ResponseStatusEnum GetStatus(int statusCode)
        {
            if (statusCode >= (int)HttpStatusCode.OK && statusCode < (int)HttpStatusCode.BadRequest) return ResponseStatusEnum.Ok;
            else if (statusCode == (int)HttpStatusCode.RequestTimeout) return ResponseStatusEnum.NoInternet;
            else if (statusCode == (int)HttpStatusCode.NotFound) return ResponseStatusEnum.NotFound;
            else if (statusCode == (int)HttpStatusCode.Unauthorized) return ResponseStatusEnum.Unauthorized;
            else if (statusCode == (int)HttpStatusCode.Forbidden) return ResponseStatusEnum.Forbidden;
            else if (statusCode == (int)HttpStatusCode.InternalServerError) return ResponseStatusEnum.ServerError;
            else if (statusCode == (int)HttpStatusCode.Conflict) return ResponseStatusEnum.Conflict;
            return ResponseStatusEnum.Other;
        }

    }

    /// <summary>
    /// Thrown for transport failures and for non-Ok statuses without a more specific exception; its
    /// message is the caught exception's message or the server's message field.
    /// </summary>
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown after the last try when the status was 401, always with the same fixed message.
    /// </summary>
    public class UnauthorizedException : Exception
    {
        public UnauthorizedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Carries the server's message field for a 409 response.
    /// </summary>
    public class ConflictException : Exception
    {
        public ConflictException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Only CallApiNoAsync throws this, for a 404 response.
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
