/*
 * Lists the four HTTP methods a request can be sent with.
 */
namespace CloudService
{
    public enum HttpVerb
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
