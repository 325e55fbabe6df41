#region USINGS
#if UNITY_5_0 || UNITY_5_1 || UNITY_5_2 || UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.Networking;
#else
#endif
using UnityEngine;
#endregion

public enum MessagePolicy
{
    SingleDiscard,
    SingleIgnore,
    SingleQueryDiscard,
    SingleQueryIgnore,
    Open,
}

public enum WebResult
{
    UNSENT,
    PENDING,
    SUCCESS,
    CANCELLED,
    FAILED,
    RENEW,
    FAIL_REQUEST_REJECTED,
    FAIL_REQUEST_INVALID,
    FAIL_SERVICE,
    FAIL_DEPENDENCIES_NOT_MET,
}

public enum WebMethod
{
    GET,
    POST
}

public interface IWebRequest
{
    JNode GenerateParameters();
}

public interface IWebResponse
{
    bool Load(object obj);
}
