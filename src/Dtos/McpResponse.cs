/*
 * Carries either a string payload or an error message with an explicit success flag; the Success
 * and Error factories each set one of the two texts and the matching flag.
 */
namespace Sailor.AI.Shared.Dtos
{
    public class McpResponse
    {
        public string? Data { get; set; }
        public string? ErrorMessage { get; set; }
        public bool IsSuccess { get; set; }
        public static McpResponse Success(string data)
        {
            return new McpResponse { Data = data, IsSuccess = true };
        }
        public static McpResponse Error(string errorMessage)
        {
            return new McpResponse { ErrorMessage = errorMessage, IsSuccess = false };
        }      
    }
}
