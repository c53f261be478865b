/*
 * Upload outcomes whose values equal HTTP status codes 200, 400, 502 and 503, plus -1 for unknown.
 */
using System.Net;

namespace CoreUtils.DeviceMgr
{
    internal enum UploadStatus
    {
        Success = (int)HttpStatusCode.OK,
        Bad_Encry = (int)HttpStatusCode.BadRequest,
        Apache_Unable = (int)HttpStatusCode.BadGateway,
        Services_Unable = (int)HttpStatusCode.ServiceUnavailable,
        Error_Unknowed = -1
    }
}
