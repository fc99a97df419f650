/*
 * Wraps an API result of reference type T together with an error message, an optional numeric code
 * and a request id, which each instance gets as a fresh GUID. Callers build it through Create,
 * which turns a server-error body into a message, or through CreateError, which also sets Code.
 * Success is derived only from whether ErrorMessage holds text.
 */
using Newtonsoft.Json;
using System.Net;

namespace Sailor.AI.Shared.Dtos
{
    public class CommonApiResponse<T> where T : class
    {
        public CommonApiResponse()
        {
        }

        public static CommonApiResponse<T> Create(HttpStatusCode statusCode, T? result = null, string? errorMessage = null)
        {
            // Only a 500 status takes this path: errorMessage must hold JSON that deserializes to
            // ApiError, whose Detail becomes the message, and result is dropped.
            if (statusCode == HttpStatusCode.InternalServerError)
            {               
                var apiErrorReturn = JsonConvert.DeserializeObject<ApiError>(errorMessage);             
                return new CommonApiResponse<T>(statusCode, null, apiErrorReturn.Detail );                
            }
            // Any other status, including 4xx, keeps result and leaves ErrorMessage null, so
            // Success is true.
            return new CommonApiResponse<T>(statusCode, result, null);
        }

        public static CommonApiResponse<T> CreateError( string errorMessage, int? statusCode = null)
        {
            return new CommonApiResponse<T>(errorMessage, statusCode);
        }

        public string Version { get { return "1.2.3"; } }

        public int? Code { get; set; }

        public string RequestId { get; }
        public string ErrorMessage { get; set; }
        public T? Data { get; set; }

        protected CommonApiResponse(string errorMessage)
        {
            RequestId = Guid.NewGuid().ToString();
            Data = null;
            ErrorMessage = errorMessage;
        }

        protected CommonApiResponse(string errorMessage, int? statusCode)
        {
            RequestId = Guid.NewGuid().ToString();
            Data = null;
            ErrorMessage = errorMessage;
            Code = statusCode;
        }

        protected CommonApiResponse(HttpStatusCode statusCode, T? data = null, string? errorMessage = null)
        {
            RequestId = Guid.NewGuid().ToString();
            Code = null;
            Data = data;
            ErrorMessage = errorMessage;
        }

        public int Count { get; set; } = 0;

        /// <summary>
        /// For example, an ErrorMessage of "  " still counts as success, while "Timeout" does not.
        /// </summary>
        public bool Success => string.IsNullOrWhiteSpace(ErrorMessage);

        public int? ListData { get; set; }
        public int Sum { get; set; } = 0;
    }
}
