/*
 * Web service authentication types, None or Basic, and operation types, Post or Get.
 */
namespace BririDex.Shared.Core.WebServices
{
    public enum AuthenticationType
    {
        None,
        Basic
    }
    
    public enum OperationType
    {
        Post,
        Get
    }
}
