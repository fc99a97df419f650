/*
 * Error payload whose Detail the HTTP helpers report when a request fails.
 */
namespace Sailor.AI.Shared.Dtos;

public class ApiError
{
  public string Title { get; set; }
  public int Status { get; set; }
  public string Detail { get; set; }
  public object Errors { get; set; }
}
