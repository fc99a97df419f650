/*
 * Wraps HttpClient GET and POST calls so that failures come back as a CommonApiResponse error
 * instead of an exception. Each request method strips one leading slash from the url and sends the
 * request. On a success status it deserializes the body as a CommonApiResponse of the expected
 * type. On a failure status it parses the body as a CommonApiResponse of ApiError and turns its
 * Detail or ErrorMessage into an error that carries the HTTP status. The Stj methods read
 * successful bodies with System.Text.Json and the caller's options, the others with
 * Newtonsoft.Json, and every error body is read with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Sailor.AI.Shared.Dtos;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Sailor.AI.Shared;

public static class HttpClientExtenstions
{
    /// <summary>
    /// Serializes value with PostAsJsonAsync and reads the success body with System.Text.Json using
    /// options; a body that deserializes to null becomes an "Empty response" error carrying the
    /// status code.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> PostJsonAsyncStj<TReturn, TValue>(this HttpClient http, string url, TValue value, JsonSerializerOptions options) where TReturn : class
    {
        try
        {
            // Drops one leading slash, so "/api/items" becomes "api/items" and resolves under the
            // path of the client's BaseAddress instead of replacing that path. An empty url throws
            // here, inside the try, and comes back as an error response.
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }
            
            var httpResponse = await http.PostAsJsonAsync(url, value);
            // The body is read once, before the status check, so the same string serves both the
            // success branch and the error branch.
            var responseString= await httpResponse.Content.ReadAsStringAsync();
            
            // Every occurrence of the text undefined becomes null before parsing, wherever it
            // appears, so bare undefined tokens, which JSON does not allow, parse as JSON null.
            if (httpResponse.IsSuccessStatusCode)
                return  JsonSerializer.Deserialize<CommonApiResponse<TReturn>>(responseString.Replace("undefined", "null"), options)  ?? 
                        CommonApiResponse<TReturn>.CreateError("Empty response", (int?)httpResponse.StatusCode);
            else
            {
                // Error bodies are parsed with Newtonsoft.Json whatever options were passed; a
                // body that is not JSON throws here, and the catch returns that as an error.
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(responseString);
                
                // Message order is Data.Detail when Data is present, else ErrorMessage, else
                // "Unknown error". For example, a 404 whose body has Data null and ErrorMessage
                // "Not found" yields "Not found" with status 404.
                return CommonApiResponse<TReturn>.CreateError((errorResult?.Data != null ? errorResult.Data.Detail : errorResult?.ErrorMessage) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            // No status code is passed because a response may never have arrived; the exception
            // message is prefixed with "Error Calling Api: ".
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }
    /// <summary>
    /// Same flow as PostJsonAsyncStj, but it sends a GET with no request body.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> GetJsonAsyncStj<TReturn>(this HttpClient http, string url, JsonSerializerOptions options) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }
            
            var httpResponse = await http.GetAsync(url);
            var responseString= await httpResponse.Content.ReadAsStringAsync();
            
            if (httpResponse.IsSuccessStatusCode)
                return  JsonSerializer.Deserialize<CommonApiResponse<TReturn>>(responseString.Replace("undefined", "null"), options)  ?? 
                        CommonApiResponse<TReturn>.CreateError("Empty response", (int?)httpResponse.StatusCode);
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(responseString);
                
                return CommonApiResponse<TReturn>.CreateError((errorResult?.Data != null ? errorResult.Data.Detail : errorResult?.ErrorMessage) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }
    
    /// <summary>
    /// Lower-cases first because TextInfo.ToTitleCase leaves all-uppercase words as they are, so
    /// "HELLO WORLD" gives "Hello World". Casing rules follow the current culture.
    /// </summary>
    public static string ToTitleCase(this string title)
    {
        return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(title.ToLower());
    }

    /// <summary>
    /// Reads a successful body with Newtonsoft.Json using default settings. A null deserialization
    /// result is returned unchanged, not converted to an error.
    /// </summary>
    public static async Task<CommonApiResponse<T>> GetJsonAsync<T>(this HttpClient http, string url) where T : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }

            var httpResponse = await http.GetAsync(url);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<T>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                // Uses ErrorMessage when Data is null, otherwise Data.Detail, and falls back to
                // "Unknown error" when the chosen text is null.
                return CommonApiResponse<T>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<T>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    /// <summary>
    /// Performs the same steps as GetJsonAsync.
    /// </summary>
    public static async Task<CommonApiResponse<T>> GetJsonAsyncWithJsonConvert<T>(this HttpClient http, string url) where T : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }

            var httpResponse = await http.GetAsync(url);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<T>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<T>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<T>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    /// <summary>
    /// The request body is serialized by PostAsJsonAsync, which uses System.Text.Json, while the
    /// response is read with Newtonsoft.Json, so each side follows a different serializer's naming
    /// and attributes.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> PostJsonAsync<TReturn, TValue>(this HttpClient http, string url, TValue value) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }
            var httpResponse = await http.PostAsJsonAsync(url, value);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<TReturn>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<TReturn>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    /// <summary>
    /// Posts the multipart form content exactly as the caller built it.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> PostFileAsync<TReturn>(this HttpClient http, string url, MultipartFormDataContent value) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }

            // TimeSpan.FromSeconds(10000) is about 2 hours 47 minutes. The client's own Timeout
            // still applies separately, and a cancellation from either source surfaces through the
            // catch.
            using var tokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10000));
            var httpResponse = await http.PostAsync(url, value, tokenSource.Token);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<TReturn>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<TReturn>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            // Unlike the JSON methods, upload failures are also written to the console with their
            // stack trace before they are returned as errors.
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    /// <summary>
    /// Same steps as the multipart overload, but for a single raw stream body.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> PostFileAsync<TReturn>(this HttpClient http, string url, StreamContent value) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }

            using var tokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10000));
            var httpResponse = await http.PostAsync(url, value, tokenSource.Token);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<TReturn>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<TReturn>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    public static async Task<CommonApiResponse<TReturn>> PostJsonAsync<TReturn>(this HttpClient http, string url, object value) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }

            // Serialized with Newtonsoft.Json and sent as UTF-8 application/json, so Newtonsoft
            // attributes on value's type shape the request, unlike in the PostAsJsonAsync methods.
            var httpContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
            var httpResponse = await http.PostAsync(url, httpContent);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<TReturn>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<TReturn>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }

    /// <summary>
    /// Same steps as the PostJsonAsync overload that takes a typed value.
    /// </summary>
    public static async Task<CommonApiResponse<TReturn>> PostJsonAsyncWithJsonConvert<TReturn, TValue>(this HttpClient http, string url, TValue value) where TReturn : class
    {
        try
        {
            if (url[0] == '/')
            {
                url = url.Substring(1);
            }
            var httpResponse = await http.PostAsJsonAsync(url, value);

            if (httpResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CommonApiResponse<TReturn>>((await httpResponse.Content.ReadAsStringAsync()).Replace("undefined", "null"));
            else
            {
                var errorResult = JsonConvert.DeserializeObject<CommonApiResponse<ApiError>>(await httpResponse.Content.ReadAsStringAsync());
                return CommonApiResponse<TReturn>.CreateError((errorResult.Data == null ? errorResult.ErrorMessage : errorResult.Data.Detail) ?? "Unknown error", (int?)httpResponse.StatusCode);
            }
        }
        catch (Exception ex)
        {
            return CommonApiResponse<TReturn>.CreateError("Error Calling Api: " + ex.Message);
        }
    }
}
