using System;

namespace DALMEVIA.PCSuit.AddressResolver
{
    public class ResolverArgs : EventArgs
    {        
        public enum ResolvingState
        {
            NOT_STARTED, //not begin yet
            INITIATING, //initiating
            RESOLVING, //resolving
            GET_RESULT, //return result
            ERROR //resolving error	
        }

        public string error;
        public string address; //返回资源的完整地址，可能是多个
        public ResolvingState state; //解析状态
    }
}
