/*
 * Runs each HTTP helper through the same cases against an in-memory handler, so every GET, POST
 * and file-upload variant is held to one contract. Call builds a Server with the status and body a
 * case wants, wraps it in an HttpClient whose base address ends in /api/, and invokes the helper
 * by name from the Helpers table. The Server records the request URI and body so tests can check
 * what was sent, and can throw instead to model a dropped connection. Each theory gets its helper
 * names from HelperNames.
 */
using System.Net;
using Sailor.AI.Shared.Dtos;

namespace Sailor.AI.Shared.Tests;

public class HttpClientExtenstionsTests
{
    /// <summary>
    /// Target type for deserialization; one string property is enough to see that the body was
    /// read.
    /// </summary>
    public class Item
    {
        public string Name { get; set; }
    }

    // Answers every request with the status and body a test sets, and keeps what it was sent.
    private sealed class Server : HttpMessageHandler
    {
        public HttpStatusCode Status = HttpStatusCode.OK;
        public string Body = "";
        /// <summary>
        /// When set, SendAsync throws before recording anything, as a refused connection would.
        /// </summary>
        public bool Refuse;
        public Uri RequestUri;
        public string RequestBody;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (Refuse)
                throw new HttpRequestException("Connection refused");
            RequestUri = request.RequestUri;
            // The body is read into a string here so it can be checked after the call; a request
            // with no content records null.
            RequestBody = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(Status) { Content = new StringContent(Body) };
        }
    }

    /// <summary>
    /// Keyed by display name so theories can take plain strings; each entry wraps one helper with
    /// fixed arguments, posting an Item named sent where a body is needed.
    /// </summary>
    private static readonly Dictionary<string, Func<HttpClient, string, Task<CommonApiResponse<Item>>>> Helpers = new()
    {
        ["GetJsonAsync"] = (http, url) => http.GetJsonAsync<Item>(url),
        ["GetJsonAsyncWithJsonConvert"] = (http, url) => http.GetJsonAsyncWithJsonConvert<Item>(url),
        ["GetJsonAsyncStj"] = (http, url) => http.GetJsonAsyncStj<Item>(url, new System.Text.Json.JsonSerializerOptions()),
        ["PostJsonAsync<TReturn, TValue>"] = (http, url) => http.PostJsonAsync<Item, Item>(url, new Item { Name = "sent" }),
        ["PostJsonAsync<TReturn>"] = (http, url) => http.PostJsonAsync<Item>(url, new Item { Name = "sent" }),
        ["PostJsonAsyncWithJsonConvert"] = (http, url) => http.PostJsonAsyncWithJsonConvert<Item, Item>(url, new Item { Name = "sent" }),
        ["PostJsonAsyncStj"] = (http, url) => http.PostJsonAsyncStj<Item, Item>(url, new Item { Name = "sent" }, new System.Text.Json.JsonSerializerOptions()),
        ["PostFileAsync multipart"] = (http, url) => http.PostFileAsync<Item>(url, new MultipartFormDataContent { { new StringContent("file bytes"), "file", "a.txt" } }),
        ["PostFileAsync stream"] = (http, url) => http.PostFileAsync<Item>(url, new StreamContent(new MemoryStream("file bytes"u8.ToArray()))),
    };

    public static TheoryData<string> HelperNames() => new(Helpers.Keys);

    private static async Task<(CommonApiResponse<Item> Response, Server Server)> Call(string helper, HttpStatusCode status, string body, string url = "/items", bool refuse = false)
    {
        var server = new Server { Status = status, Body = body, Refuse = refuse };
        // The trailing slash on the base address keeps /api/ when relative paths are resolved.
        var http = new HttpClient(server) { BaseAddress = new Uri("http://localhost/api/") };
        return (await Helpers[helper](http, url), server);
    }

    [Theory]
    [MemberData(nameof(HelperNames))]
    public async Task Success_body_is_read_and_a_leading_slash_resolves_against_the_base_path(string helper)
    {
        var (response, server) = await Call(helper, HttpStatusCode.OK, """{"Data":{"Name":"ok"},"ErrorMessage":undefined}""");

        Assert.True(response.Success);
        Assert.Equal("ok", response.Data.Name);
        // Plain Uri resolution of /items against this base would drop /api/, so this passes only
        // if the helper treats the leading slash as relative.
        Assert.Equal("http://localhost/api/items", server.RequestUri.ToString());
    }

    [Theory]
    [MemberData(nameof(HelperNames))]
    public async Task Error_status_gives_the_detail_else_the_message_else_unknown_error_and_the_code(string helper)
    {
        // Detail inside Data wins over a top-level ErrorMessage.
        var (withDetail, _) = await Call(helper, HttpStatusCode.BadRequest, """{"Data":{"Detail":"bad input"},"ErrorMessage":"ignored"}""");
        var (withMessage, _) = await Call(helper, HttpStatusCode.NotFound, """{"ErrorMessage":"not here"}""");
        // A problem-details body with a lowercase title and no Detail or ErrorMessage falls
        // through to Unknown error.
        var (problem, _) = await Call(helper, HttpStatusCode.BadRequest, """{"title":"Bad Request","status":400}""");
        var (noDetail, _) = await Call(helper, HttpStatusCode.Conflict, """{"Data":{"Title":"Conflict"}}""");

        Assert.Equal(("bad input", 400), (withDetail.ErrorMessage, withDetail.Code));
        Assert.Equal(("not here", 404), (withMessage.ErrorMessage, withMessage.Code));
        Assert.Equal(("Unknown error", 400), (problem.ErrorMessage, problem.Code));
        Assert.Equal(("Unknown error", 409), (noDetail.ErrorMessage, noDetail.Code));
        Assert.False(withDetail.Success || withMessage.Success || problem.Success || noDetail.Success);
    }

    [Theory]
    [MemberData(nameof(HelperNames))]
    public async Task A_failed_call_becomes_an_error_response(string helper)
    {
        // An empty URL makes the helper fail, and that failure is returned as an error response
        // rather than thrown.
        var (emptyUrl, _) = await Call(helper, HttpStatusCode.OK, "{}", url: "");
        var (refused, _) = await Call(helper, HttpStatusCode.OK, "{}", refuse: true);

        Assert.StartsWith("Error Calling Api: ", emptyUrl.ErrorMessage);
        Assert.Equal("Error Calling Api: Connection refused", refused.ErrorMessage);
    }

    [Theory]
    [InlineData("PostJsonAsync<TReturn, TValue>", """{"name":"sent"}""")]
    [InlineData("PostJsonAsyncWithJsonConvert", """{"name":"sent"}""")]
    [InlineData("PostJsonAsyncStj", """{"name":"sent"}""")]
    [InlineData("PostJsonAsync<TReturn>", """{"Name":"sent"}""")]
    public async Task Posted_value_reaches_the_server_as_json(string helper, string expected)
    {
        var (_, server) = await Call(helper, HttpStatusCode.OK, "{}");

        Assert.Equal(expected, server.RequestBody);
    }

    [Theory]
    [InlineData("PostFileAsync multipart")]
    [InlineData("PostFileAsync stream")]
    public async Task Uploaded_file_reaches_the_server(string helper)
    {
        var (_, server) = await Call(helper, HttpStatusCode.OK, "{}");

        // Contains, not Equal, because a multipart body also carries boundary and header lines.
        Assert.Contains("file bytes", server.RequestBody);
    }

    [Fact]
    public void ToTitleCase_converts_all_caps_words()
    {
        Assert.Equal("Hello World", "HELLO WORLD".ToTitleCase());
    }
}
