/*
 * Response status codes using HTTP-style numbers such as 200, 404 and 500.
 */
namespace com.norvitec.pmp
{
    public enum StatusCode
    {
        OK = 200,
        PartialContent = 401,
        BadRequest = 400,
        Forbidden = 403,
        NotFound = 404,
        RequestedRangeNotSatisfiable = 416,
        InternalServerError = 500,
        NotImplemented = 501,
    }
}
