// Stand-in for the UnityEngine namespace, which src/Protocol/ProtocolMacros.cs names in an unused using.
namespace UnityEngine { }
