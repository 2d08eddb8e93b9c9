// Stand-in for the cloud agent SDK's HTTP base class: real GET and POST (JSON body) through the
// IHttpClientFactory it is given, against the address it is given, with the tenant name and,
// once the SDK is set up, the agent token as headers; failed attempts are retried.
using System.Net;
using System.Text;
using FensaTra.SDK.Setup;
using Newtonsoft.Json;

namespace FensaTra.SDK.Common.Base
{
    public class BaseApi
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly Uri _baseUri;
        private readonly string _tenantName;
        private readonly int _retries;
        private readonly TimeSpan _retryDelay;

        public BaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName)
            : this(httpClientFactory, baseUri, tenantName, 0, TimeSpan.Zero)
        {
        }

        public BaseApi(IHttpClientFactory httpClientFactory, Uri baseUri, string tenantName, int retries, TimeSpan retryDelay)
        {
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
            _baseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
            _tenantName = tenantName;
            _retries = retries;
            _retryDelay = retryDelay;
        }

        public Task<BaseApiResponse> GetHttp(string url)
            => SendAsync(() => new HttpRequestMessage(HttpMethod.Get, BuildUri(url)));

        public Task<BaseApiResponse> PostHttp<T>(string url, T body)
            => SendAsync(() => new HttpRequestMessage(HttpMethod.Post, BuildUri(url))
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            });

        private Uri BuildUri(string url) => new Uri(_baseUri, url);

        private async Task<BaseApiResponse> SendAsync(Func<HttpRequestMessage> createRequest)
        {
            for (var attempt = 0; ; attempt++)
            {
                using var request = createRequest();
                if (!string.IsNullOrEmpty(_tenantName))
                    request.Headers.TryAddWithoutValidation("tenant", _tenantName);
                var token = AgentSDK.Instance.Options == null ? null : AgentSDK.Instance.GetAgentToken();
                if (token != null && token.IsSuccess)
                    request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token.Success);

                try
                {
                    var client = _httpClientFactory.CreateClient();
                    using var response = await client.SendAsync(request);
                    var body = await response.Content.ReadAsStringAsync();
                    if ((int)response.StatusCode >= 500 && attempt < _retries)
                    {
                        await Task.Delay(_retryDelay);
                        continue;
                    }
                    return new BaseApiResponse(response.StatusCode, response.ReasonPhrase, body);
                }
                catch (HttpRequestException) when (attempt < _retries)
                {
                    await Task.Delay(_retryDelay);
                }
            }
        }
    }

    public class BaseApiResponse
    {
        public HttpStatusCode StatusCode { get; }
        public bool IsSuccessStatusCode => (int)StatusCode is >= 200 and < 300;
        public string ResponseBody { get; }
        public string Message { get; }

        public BaseApiResponse(HttpStatusCode statusCode, string reasonPhrase, string responseBody)
        {
            StatusCode = statusCode;
            ResponseBody = responseBody;
            Message = IsSuccessStatusCode
                ? $"{(int)statusCode} {reasonPhrase}"
                : $"{(int)statusCode} {reasonPhrase}: {responseBody}";
        }

        public ApiResponse ToApiResponse() => new(IsSuccessStatusCode, Message, ResponseBody);
    }

    public class ApiResponse
    {
        public bool Success { get; }
        public string Message { get; }
        public string Data { get; }

        public ApiResponse(bool success, string message, string data)
        {
            Success = success;
            Message = message;
            Data = data;
        }
    }
}
