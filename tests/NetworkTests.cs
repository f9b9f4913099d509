/*
 * Exercises the shared Network instance against a LoopbackServer: HTTP methods, the bearer token,
 * reply parsing, caching, retry counts, mapping status codes to exceptions, and the internet
 * check. Because Network is a singleton, the constructor resets its attempt count, timeout and
 * token before each test and opens a "network" database through SQLiteHelper, which the cache
 * assertions read. Dispose stops the server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelvoTix.Xamarin.Base.Enums;
using MelvoTix.Xamarin.Base.Support;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own server and port.
        /// </summary>
        readonly LoopbackServer server = new LoopbackServer();
        readonly Network network = Network.Instance;

        public NetworkTests()
        {
            SQLiteHelper.Instance.Init("network", 1);
            // Three attempts is the request count asserted for retried errors such as /401 and
            // /404.
            network.MaxConnectionAttemps = 3;
            network.ConnectionTimeout = 2;
            network.Token = null;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public async Task CallApiSendsMethodBodyAndTokenAndCachesTheReply()
        {
            network.Token = "secret";
            foreach (var method in new[] { HttpMethodsEnum.GET, HttpMethodsEnum.POST, HttpMethodsEnum.PUT, HttpMethodsEnum.PATCH, HttpMethodsEnum.DELETE })
            {
                var response = await network.CallApi(server.Url + "200", "{\"a\":1}", method, mediaType: "text/json");
                var request = server.Requests.Last();

                Assert.Equal(method.ToString(), request.Method);
                // The async call sends no body for GET or DELETE, while CallApiNoAsync below does
                // send a DELETE body.
                var hasBody = method != HttpMethodsEnum.GET && method != HttpMethodsEnum.DELETE;
                Assert.Equal(hasBody ? "{\"a\":1}" : null, request.Body);
                if (hasBody)
                    Assert.StartsWith("text/json", request.ContentType);
                Assert.Equal("Bearer secret", request.Authorization);
                Assert.Equal(ResponseStatusEnum.Ok, response.Status);
                Assert.Equal("{\"message\":\"m200\"}", response.Response);
                Assert.Equal("m200", (string)response.JsonObjectResponse["message"]);
                // Message and the parsed JSON both come from the reply's "message" field.
                Assert.Equal("m200", response.Message);
            }

            network.Token = null;
            // With no token, no Authorization header is sent. A cacheable call stores the raw
            // reply under its full URL, and the entry is valid right away.
            await network.CallApi(server.Url + "201", null, HttpMethodsEnum.GET, isCacheable: true);
            Assert.Null(server.Requests.Last().Authorization);
            Assert.Equal("{\"message\":\"m201\"}", Cache.Instance.CallCache(server.Url + "201", out var isValid).Content);
            Assert.True(isValid);
        }

        [Fact]
        public async Task CallApiMapsErrorsAfterItsTries()
        {
            // A 401 is requested three times, once per attempt, before UnauthorizedException is
            // thrown.
            await Assert.ThrowsAsync<UnauthorizedException>(() => network.CallApi(server.Url + "401", null, HttpMethodsEnum.GET));
            Assert.Equal(3, server.Count("/401"));

            var conflict = await Assert.ThrowsAsync<ConflictException>(() => network.CallApi(server.Url + "409", null, HttpMethodsEnum.GET));
            // The exception message is the "message" field of the error reply.
            Assert.Equal("m409", conflict.Message);

            // noRetry limits the call to a single request, even for a server error.
            await Assert.ThrowsAsync<ServerException>(() => network.CallApi(server.Url + "500", null, HttpMethodsEnum.GET, noRetry: true));
            Assert.Equal(1, server.Count("/500"));

            var closed = $"http://127.0.0.1:{LoopbackServer.FreePort()}/200";
            // A port with nothing listening makes the connection fail, and that failure surfaces
            // as ServerException.
            await Assert.ThrowsAsync<ServerException>(() => network.CallApi(closed, null, HttpMethodsEnum.GET));
        }

        [Fact]
        public void CallApiNoAsyncSendsDeleteBodiesAndMapsNotFound()
        {
            var response = network.CallApiNoAsync(server.Url + "200", "{\"id\":5}", HttpMethodsEnum.DELETE);
            Assert.Equal(ResponseStatusEnum.Ok, response.Status);
            Assert.Equal("{\"id\":5}", server.Requests.Last().Body);

            Assert.Throws<NotFoundException>(() => network.CallApiNoAsync(server.Url + "404", null, HttpMethodsEnum.GET));
            Assert.Equal(3, server.Count("/404"));
            Assert.Throws<UnauthorizedException>(() => network.CallApiNoAsync(server.Url + "401", null, HttpMethodsEnum.GET));
            Assert.Throws<ConflictException>(() => network.CallApiNoAsync(server.Url + "409", null, HttpMethodsEnum.GET));
        }

        [Fact]
        public void GetStatusMapsCodes()
        {
            // 200 to 399 map to Ok. 199 and 400 fall outside every mapped code and give Other, and
            // 408 counts as no internet.
            Assert.Equal(ResponseStatusEnum.Ok, Network.GetStatus(200));
            Assert.Equal(ResponseStatusEnum.Ok, Network.GetStatus(399));
            Assert.Equal(ResponseStatusEnum.NoInternet, Network.GetStatus(408));
            Assert.Equal(ResponseStatusEnum.NotFound, Network.GetStatus(404));
            Assert.Equal(ResponseStatusEnum.Unauthorized, Network.GetStatus(401));
            Assert.Equal(ResponseStatusEnum.Forbidden, Network.GetStatus(403));
            Assert.Equal(ResponseStatusEnum.ServerError, Network.GetStatus(500));
            Assert.Equal(ResponseStatusEnum.Conflict, Network.GetStatus(409));
            Assert.Equal(ResponseStatusEnum.Other, Network.GetStatus(400));
            Assert.Equal(ResponseStatusEnum.Other, Network.GetStatus(199));
        }

        [Fact]
        public async Task CheckInternetConnectionCallsTheCheckUrl()
        {
            network.CheckInternetUrl = server.Url + "200";
            Assert.True(await network.CheckInternetConnection());
            Assert.Equal(1, server.Count("/200"));

            // An unreachable check URL gives false rather than an exception.
            network.CheckInternetUrl = $"http://127.0.0.1:{LoopbackServer.FreePort()}/";
            Assert.False(await network.CheckInternetConnection());
        }
    }
}
