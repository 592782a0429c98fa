// Part of the Unity engine stand-in: src names these Unity namespaces in `using` lines but uses none of their types; each marker only makes its namespace exist.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
