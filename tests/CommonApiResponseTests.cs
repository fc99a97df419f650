/*
 * Covers how the response factories derive Data, ErrorMessage and the success flags from status
 * codes and messages.
 */
using System.Net;
using Sailor.AI.Shared.Dtos;

namespace Sailor.AI.Shared.Tests;

public class CommonApiResponseTests
{
    [Fact]
    public void Create_keeps_the_result_unless_the_status_is_500()
    {
        var ok = CommonApiResponse<string>.Create(HttpStatusCode.Created, "made");
        // With status 500 the result is dropped, and the message comes from the Detail field of
        // the JSON passed as the third argument.
        var failed = CommonApiResponse<string>.Create(HttpStatusCode.InternalServerError, "dropped", """{"Title":"t","Detail":"it broke"}""");

        Assert.Equal(("made", true), (ok.Data, ok.Success));
        Assert.Equal((null, "it broke", false), (failed.Data, failed.ErrorMessage, failed.Success));
    }

    [Fact]
    public void CreateError_sets_the_message_and_code_and_Success_reads_the_message_alone()
    {
        var error = CommonApiResponse<string>.CreateError("nope", 409);

        Assert.Equal(("nope", 409, false), (error.ErrorMessage, error.Code, error.Success));
        // A single-space message still reads as success at code 500, so Success follows the
        // message and ignores the code.
        Assert.True(CommonApiResponse<string>.CreateError(" ", 500).Success);
    }

    [Fact]
    public void McpResponse_factories_keep_IsSuccess_in_step()
    {
        var success = McpResponse.Success("payload");
        var error = McpResponse.Error("failed");

        // Success sets IsSuccess true with no message; Error sets it false with no data.
        Assert.Equal(("payload", null, true), (success.Data, success.ErrorMessage, success.IsSuccess));
        Assert.Equal((null, "failed", false), (error.Data, error.ErrorMessage, error.IsSuccess));
    }
}
