/*
 * HTTP verbs as an enum; Get comes first and is the default value.
 */
namespace obsaVel.Services.Api
{
    public enum HttpMethodEnum
    {
        Get,
        Post,
        Delete,
        Put
    }
}
