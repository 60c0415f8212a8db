// Stand-in for the Il2CppDummyDll attributes that Il2CppDumper puts on recovered code: metadata
// tokens, field offsets and method addresses of the original build. They carry data only.
using System;

namespace Il2CppDummyDll
{
    [AttributeUsage(AttributeTargets.All)]
    public class TokenAttribute : Attribute
    {
        public string Token { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class FieldOffsetAttribute : Attribute
    {
        public string Offset { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class AddressAttribute : Attribute
    {
        public string RVA { get; set; }

        public string Offset { get; set; }

        public string VA { get; set; }
    }
}
